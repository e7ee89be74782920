using UnityEngine;

/// <summary>
/// Post-game screen. It records the score locally, resets per-game upgrades, and shows score and
/// gems.
/// </summary>
public class GameOverScript : MonoBehaviour {

	private Rect BGrect;
	[SerializeField] private Texture BGTexture;
    [SerializeField] private Texture mainMenuTexture;
    [SerializeField] private Texture restartTexture;
    [SerializeField] private Rect mainMenuRect;
    [SerializeField] private Rect restartRect;
    [SerializeField] private Rect scoreRect;
    [SerializeField] private Rect gemRect;
    [SerializeField] private int score;
    [SerializeField] private int gem;
    public GUIStyle buttonStyle;
    public GUIStyle textStyle;
    private SoundManager soundMan;

    private float native_width = 1280f; //This is the native width/height of the design resolution
	private float native_height = 800f;

	void Start () {
		// stats manager add to local scores
		StatsManager.Instance.AddScoreLocally();
        // reset all upgrades after every game.
        PlayerPrefs.SetInt("scoreMultiplier", 1);
        PlayerPrefs.SetInt("gemMultiplier", 1);
        PlayerPrefs.SetInt("kickStartCombo", 0);
        PlayerPrefs.SetInt("arrowUpgrade", 0);
		BGrect.x = 0f;
		BGrect.y = 0f;
		BGrect.width = Screen.width; 
		BGrect.height = Screen.height;
        // get display values
        score = StatsManager.Instance.Score;
        gem = GemManager.Instance.gemCount;
        soundMan = SoundManager.Instance;
	}

    void OnGUI () 
    { 
        GUI.DrawTexture(BGrect, BGTexture);
        
        float rx = Screen.width / native_width;  //Calculate the ratios from current resolution to native resolution
		float ry = Screen.height / native_height;

		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(rx, ry, 1)); //Modify the GUI Matrix before GUI is called. This ensures that the GUI is scaled based on the current screen size.
        
        GUI.Label(scoreRect, string.Empty + score, textStyle);
        GUI.Label(gemRect, string.Empty + gem, textStyle);
        
        if(GUI.Button(mainMenuRect, mainMenuTexture, buttonStyle))
        {
            // LoadLevel takes effect after the frame, so the sound below still plays.
            Application.LoadLevel("MainMenu");
            soundMan.PlayButtonSound();
        }
        if(GUI.Button(restartRect, restartTexture, buttonStyle))
        {
            Application.LoadLevel("LoadingScene");
            soundMan.PlayButtonSound();
        }
     }

    void Awake()
    {
        // Awake runs before Start, forcing a collection on entering the screen.
        System.GC.Collect();
    }

}
