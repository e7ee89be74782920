/*
 * Shows a leaderboard screen with a global view filled from an online score list and a local view
 * filled from PlayerPrefs, switched by one toggle button. Start launches GetScores, which on
 * success stores the raw reply in highScores, and GlobalWindow parses that text every frame into
 * globalNames and globalScores. OnGUI draws the back button and the toggle in a 1280 by 800 design
 * space and calls only the window for the current selectedWindow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LeaderBoardScript : MonoBehaviour 
{
    
    private Rect BGrect;
	[SerializeField] private Texture BGTexture;
    [SerializeField] private Texture backTexture;
    [SerializeField] private Texture globalTexture;
    [SerializeField] private Texture globalTextureOn;
    [SerializeField] private Texture globalTextureOff;
    [SerializeField] private Texture localTexture;
    [SerializeField] private Texture localTextureOn;
    [SerializeField] private Texture localTextureOff;
    [SerializeField] private Texture boardTexture;
    public GUIStyle buttonStyle;
    private int totalScore; 
    [SerializeField] private string[] names;
    [SerializeField] private string[] scores;  
    [SerializeField] private string[] playerPrefsNameKeys;
    [SerializeField] private string[] playerPrefsScoreKeys;
    private int i;
    [SerializeField]private GUIStyle nameStyle;
    [SerializeField]private GUIStyle scoreStyle;
    [SerializeField]private GUIStyle defaultStyle;
    private int selectedWindow;
    private Rect windowRect;
    private SoundManager soundMan;
    private float native_width = 1280f; //This is the native width/height of the design resolution
    private float native_height = 800f;
 
    /// <summary>
    /// Base addresses: writes go through the private one and reads through the public one.
    /// </summary>
    private string PRIVATEURL = "http://dreamlo.com/lb/YOUR_PRIVATE_CODE";
    private string PUBLICURL = "http://dreamlo.com/lb/YOUR_PUBLIC_CODE";
     
    private string playerName = string.Empty;
    /// <summary>
    /// Stays empty until a fetch succeeds, so the global board lists no names while waiting or
    /// after a failed request.
    /// </summary>
    private string highScores = string.Empty;

    [SerializeField] private List<string> globalNames = new List<string>();
    [SerializeField] private List<string> globalScores = new List<string>();
    
 	void Start () {
		BGrect.x = 0f;
		BGrect.y = 0f;
		BGrect.width = Screen.width; 
		BGrect.height = Screen.height; 
        StartCoroutine(GetScores());
        soundMan = SoundManager.Instance;
	}

    /// <summary>
    /// Sends the URL-escaped playerName and totalScore; on success the reply replaces highScores.
    /// </summary>
    IEnumerator AddScoreWithPipe()
    {
        WWW www = new WWW(PRIVATEURL + "/add-pipe/" + WWW.EscapeURL(playerName) + "/" + totalScore.ToString());
        // Yielding a WWW resumes the coroutine once the request finishes.
        yield return www;
        if (www.error == null)
            highScores = www.text;
    }

    IEnumerator AddScore()
    {
        WWW www = new WWW(PRIVATEURL + "/add/" + WWW.EscapeURL(playerName) + "/" + totalScore.ToString());
        yield return www;
    }

    IEnumerator GetScores()
    {
        // GlobalWindow reads this reply as lines of '|'-separated fields, with the name first and
        // the score second.
        WWW www = new WWW(PUBLICURL + "/pipe"); 
        yield return www;
        if (www.error == null)
            highScores = www.text;
    } 

    void OnGUI () 
    { 
        GUI.DrawTexture(BGrect, BGTexture);
        
        float rx = Screen.width / native_width;  //Calculate the ratios from current resolution to native resolution
		float ry = Screen.height / native_height;

		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(rx, ry, 1)); //Modify the GUI Matrix before GUI is called. This ensures that the GUI is scaled based on the current screen size.
        
        if(GUI.Button(new Rect(backTexture.width / 2, backTexture.height / 2, backTexture.width, backTexture.height), backTexture, buttonStyle))
        {
            soundMan.PlayButtonSound();
            Application.LoadLevel("MainMenu");
        }
        
        // The toggle flips between 0 and 1; it starts at 0, the global view.
        if(GUI.Button(new Rect(540, 720, 200, 73), globalTexture, buttonStyle))
            selectedWindow = 1 - selectedWindow;

        windowRect = new Rect(0,185,native_width,515);
        if(selectedWindow == 0)
        {
            // Textures are reassigned every frame to match the view, and the toggle button shows
            // globalTexture.
            globalTexture = globalTextureOn;
            localTexture = localTextureOff;
            GUI.Window(0, windowRect, GlobalWindow, string.Empty, defaultStyle);     
        }
        if(selectedWindow == 1)
        {
            localTexture = localTextureOn;
            globalTexture = globalTextureOff;
            GUI.Window(1,windowRect, LocalWindow, string.Empty, defaultStyle);
        }
    }
        
    void GlobalWindow(int windowID)
    {

        // Parsing runs every frame, so entries appear as soon as the fetch completes.
        string[] entries = highScores.Split(new char[] {'\n'}, System.StringSplitOptions.RemoveEmptyEntries);

        foreach(string entry in entries)
        {
            string[] entryInfo = entry.Split(new char[] {'|'}, System.StringSplitOptions.RemoveEmptyEntries);
            
            // At most 12 entries, and names already listed are skipped, so parsing each frame adds
            // nothing new. A line with fewer than two fields, such as an error reply, is skipped.
            if(entryInfo.Length > 1 && i < entries.Length && globalNames.Count < 12 && !globalNames.Contains(entryInfo[0]))
            {
                globalNames.Add(entryInfo[0]);
                globalScores.Add(entryInfo[1]);
            }
            
        }
        Rect boardRect = new Rect(54.5f, 0 , 1171, 513);
        Rect nameRect = new Rect(250, 0 , 300, 113);
        Rect scoreRect = new Rect(850, 0 , 300, 113);
        GUI.DrawTexture(boardRect, boardTexture);
        // Rows are 40 units apart.
        for(int i = 0;i < globalNames.Count; ++i)
        {
            GUI.Label(nameRect, globalNames[i], nameStyle);
            GUI.Label(scoreRect, globalScores[i], scoreStyle);
            nameRect.y += 40;
            scoreRect.y += 40;
        }
    }

    /// <summary>
    /// Re-reads five fixed slots from PlayerPrefs every frame, so names, scores and both key arrays
    /// need at least five entries.
    /// </summary>
    void LocalWindow(int windowID)
    {
        Rect rowRect = new Rect(80, 0 , 1121, 113);
        Rect nameRect = new Rect(250, 0 , 300, 113);
        Rect scoreRect = new Rect(850, 0 , 300, 113);
        for(int i = 0;i < 5; ++i)
        {
            
            // A missing name key reads as an empty string and is replaced by a placeholder; a
            // missing score key reads as 0.
            if(PlayerPrefs.GetString(playerPrefsNameKeys[i])!= string.Empty)
            {
                names[i] = PlayerPrefs.GetString(playerPrefsNameKeys[i]);
            }
            else
            {
                names[i] = "data not found";
            }
            scores[i] = PlayerPrefs.GetInt(playerPrefsScoreKeys[i]).ToString();
            GUI.DrawTexture(rowRect, boardTexture);
            GUI.Label(nameRect, names[i], nameStyle);  
            GUI.Label(scoreRect, scores[i], scoreStyle); 

            // Slots are 100 apart, so five rows start between 0 and 400 in the 515-high window.
            rowRect.y += 100;
            nameRect.y += 100;
            scoreRect.y += 100;
        }
    }
}
