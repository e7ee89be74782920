using UnityEngine;

/// <summary>
/// Help screen: a background and a back button to MainMenu.
/// </summary>
public class HelpScreen : MonoBehaviour {

	private Rect BGrect;
	[SerializeField] private Texture BGTexture;
    [SerializeField] private Texture backTexture;
    private SoundManager soundMan;
    public GUIStyle buttonStyle;
    private float native_width = 1280f; //This is the native width/height of the design resolution
	private float native_height = 800f;

	// Use this for initialization
	void Start () {
		BGrect.x = 0f;
		BGrect.y = 0f;
		BGrect.width = Screen.width; 
		BGrect.height = Screen.height;
        soundMan = SoundManager.Instance;
	}

    void OnGUI () 
    { 
        GUI.DrawTexture(BGrect, BGTexture);
        
        float rx = Screen.width / native_width;  //Calculate the ratios from current resolution to native resolution
		float ry = Screen.height / native_height;

		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(rx, ry, 1)); //Modify the GUI Matrix before GUI is called. This ensures that the GUI is scaled based on the current screen size.
        
        // Inset half the button's own size from the top-left. For example, a 100x80 texture sits
        // at (50,40) in 1280x800 units.
        if(GUI.Button(new Rect(backTexture.width / 2, backTexture.height / 2, backTexture.width, backTexture.height), backTexture, buttonStyle))
        {
            soundMan.PlayButtonSound();
            Application.LoadLevel("MainMenu");
        }
         
    }
}
