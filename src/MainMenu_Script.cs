/*
 * Runs the main menu. Start restores the saved audio toggle and player name, resets four upgrade
 * settings and lays out the buttons. OnGUI draws the menu, loads a scene for each navigation
 * button and toggles sound. Update saves name edits and drives two particle systems from the
 * music's loudness. Button rects are authored for a 1280x800 screen and scaled on each OnGUI call
 * by a GUI matrix, and settings persist through PlayerPrefs.
 */
using UnityEngine;


public class MainMenu_Script : MonoBehaviour {

    [SerializeField] private GUIStyle style;


    //The textures for the buttons and inidividual Rects to hold the data of button position and size
    //and the individual styles for the buttons.
    [SerializeField]
	private GUIStyle playStyle,leaderStyle,vaultStyle,soundStyle,helpStyle ;

   
    //Positions of all the buttons
    private float playPosX ,helpPosX,vaultPosX, playPosY,helpPosY, vaultPosY ;
    //Rectangles to hold Background, Play, Help, Leaderboards, Vault buttons
    private Rect BGrect,playRect, helpRect, vaultRect,leaderRect,SoundRect ;
    //Textures to hold the background, all the buttons
    [SerializeField]
    private Texture BGTexture,PlayTexture,HelpTexture,VaultTexture,
                    SoundTexture,SoundOffTexture,SoundOnTexture, LeaderBoardTexture,nameBoardTexture;
    [SerializeField]
    private Texture lightning1, lightning2;
    
    [SerializeField]
    private bool l1Active, l2Active;

    [SerializeField]
    private Camera cam;

    [SerializeField]
    private Rect nameFieldRect;

	[SerializeField]
	private GUIStyle textFieldStyle;

    private SoundManager soundMan;

    private string oldName;

    private bool audioBool;
    [SerializeField]
    private ParticleAnimator anim1, anim2;

    /// <summary>
    /// Reference resolution for every button rect and nameFieldRect; OnGUI divides the real screen
    /// size by it to scale them.
    /// </summary>
    private float native_width = 1280;
    private float native_height = 800;

    private string name = " ";

    // Use this for initialization
    void Start()
    {
        soundMan = SoundManager.Instance;
        BGrect.x = 0;
        BGrect.y = 0;
        
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        //Set Width and Height of Background rectange screen width and height
        BGrect.width = Screen.width;
		// The background covers the real screen in pixels, so OnGUI draws it before the scaling
		// matrix is applied.
		BGrect.height = Screen.height;

        // A missing key defaults to 1, so sound is on at first launch; the sound button writes 1
        // or 0 back.
        audioBool = PlayerPrefs.GetInt("AudioBool", 1 ) > 0;
        soundMan.GetComponent<AudioSource>().enabled = audioBool;
        
        if (audioBool)
            SoundTexture = SoundOnTexture;
        else
            SoundTexture = SoundOffTexture;

		//Initialize the rects for all the buttons and add Texture to respective styles
		playRect = new Rect (525, 575, 215, 82);
		helpRect = new Rect (840, 600, 115, 59);
		vaultRect = new Rect (300, 600, 140, 56);
		leaderRect = new Rect (25, 600, 241, 55);
        SoundRect = new Rect(1000, 600, 160, 61);

        // These upgrade values go back to their base levels every time the menu starts.
        PlayerPrefs.SetInt("scoreMultiplier", 1);
        PlayerPrefs.SetInt("gemMultiplier", 1);
        PlayerPrefs.SetInt("kickStartCombo", 0);
        PlayerPrefs.SetInt("arrowUpgrade", 0);

        name = PlayerPrefs.GetString("playerName", " ");

        // Places the two particle emitters symmetrically at x = ±4.3 times the aspect ratio so
        // they follow the screen edges; a 1280x800 screen gives ±6.88.
        anim1.transform.parent.localPosition = new Vector3(4.3f * (Screen.width / (float)Screen.height), 0, 10);
        anim2.transform.parent.localPosition = new Vector3(-4.3f * (Screen.width / (float)Screen.height), 0, 10);
        // l1Active toggles every 0.6 s starting after 2 s, and l2Active every 0.3 s starting after
        // 5 s.
        InvokeRepeating("SwitchL1Bool", 2, 0.6f);
        InvokeRepeating("SwitchL2Bool", 5, 0.3f);

    }



    //Unity Function OnGUI to draw all GUI components.
    void OnGUI()
    {
        //Draw the background texture
        GUI.DrawTexture(BGrect, BGTexture);

        float rx = Screen.width / native_width;
        float ry = Screen.height / native_height;
        // Scales all later GUI coordinates; on a 1920x1200 screen rx = ry = 1.5, so playRect at
        // (525, 575) lands at (787.5, 862.5).
        GUI.matrix = Matrix4x4.TRS(Vector3.zero,Quaternion.identity,new Vector3(rx, ry, 1));

        GUI.DrawTexture(new Rect(20,20,nameBoardTexture.width,nameBoardTexture.height),nameBoardTexture);
        
        name = GUI.TextField(nameFieldRect, name,textFieldStyle);

        //Output of Play Button press
        if (GUI.Button(playRect, PlayTexture, playStyle))
        {
            Application.LoadLevel("LoadoutScene");
            soundMan.PlayButtonSound();

        }

        //Output of Help Button press
        if (GUI.Button(helpRect, HelpTexture, helpStyle))
        {
            Application.LoadLevel("HelpScene");
            soundMan.PlayButtonSound();

        }

        //Output of Vault Button press
        if (GUI.Button(vaultRect, VaultTexture, vaultStyle))
        {
           Application.LoadLevel("UpgradesMenu");
           soundMan.PlayButtonSound();

        }

        if (GUI.Button(SoundRect, SoundTexture, soundStyle))
        {
            // The new state is the inverse of the AudioSource's actual enabled flag rather than of
            // audioBool.
            audioBool = !soundMan.GetComponent<AudioSource>().enabled;
            soundMan.GetComponent<AudioSource>().enabled = audioBool;

            if (audioBool)
            {
                PlayerPrefs.SetInt("AudioBool", 1);
            }
            else
            {
                PlayerPrefs.SetInt("AudioBool", 0);
            }

            soundMan.audio.Play();

            if (audioBool)
                SoundTexture = SoundOnTexture;
            else
                SoundTexture = SoundOffTexture;

            soundMan.PlayButtonSound(); 
         }


        if (GUI.Button(leaderRect, LeaderBoardTexture,leaderStyle))
        {
            soundMan.PlayButtonSound();
            Application.LoadLevel("LeaderBoardScene");
         }

        // OnGUI runs several times per frame for layout and input events; checking for Repaint
        // keeps the manual camera render to the drawing pass.
        if (Event.current.type == EventType.Repaint)
        {
            cam.Render();
        }

    }

    void SwitchL1Bool()
    {
        l1Active = !l1Active;
    }

    void SwitchL2Bool()
    {
        l2Active = !l2Active;
    }

    void Update()
    {
        // Writes the text-field value back whenever it differs from the stored name, so edits are
        // saved without a confirm step.
        if (name != PlayerPrefs.GetString("playerName", "Enter Name"))
        {
            PlayerPrefs.SetString("playerName", name);
        }

        float[] sample;

        sample = soundMan.GetComponent<AudioSource>().GetOutputData(1024, 0);

        float sum = 0;

        foreach (float s in sample)
        {
            sum += s * s;
        }

        sum /= sample.Length;

        // Uses the mean of the squared samples from 1024 output samples of channel 0, times 200; a
        // steady amplitude of 0.5 gives 0.25 × 200 = 50.
        sum *= 200;

        sum = Mathf.Abs(sum);


        
        // Louder output pushes both particle systems harder along -z.
        anim1.force = new Vector3(0, 0, -sum);
        anim2.force = new Vector3(0, 0, -sum);
    }

    void OnLevelWasLoaded()
    {
    }

}
