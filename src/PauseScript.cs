/*
 * Draws an in-game pause control: a pause button opens a pause screen with resume, main menu and
 * help buttons. Help shows a full-screen help image with a back button. Two flags select which of
 * the three views OnGUI draws, all in 1280×800 design units scaled to the screen.
 */
using UnityEngine;

public class PauseScript : MonoBehaviour {
		
	[SerializeField]
	private bool pauseActive;
	[SerializeField]
	private bool helpActive;
	
	[SerializeField]
	private Texture pauseTexture;
	
	[SerializeField]
	private Texture ResumeTexture;
	[SerializeField]
	private Texture MainMenuTexture;
	[SerializeField]
	private Texture HelpTexture;
	[SerializeField]
	private Texture HelpScreen;
	[SerializeField]
	private Texture backTexture;
	
	
	[SerializeField]
	private GUIStyle ResumeStyle;
	[SerializeField]
	private GUIStyle MainMenuStyle;
	[SerializeField]
	private GUIStyle HelpStyle;
	
	[SerializeField]
	private GUIStyle defaultStyle;
	
	float native_width= 1280f;
	float native_height= 800f;
	
	// Use this for initialization
	void Start () {
		// Play starts unpaused, with the help view closed.
		pauseActive = false;
		helpActive =false;
	}
	
	void OnGUI()
	{
		// Same 1280×800 design scaling as the loadout screen.
		float rx = Screen.width / native_width;
		float ry = Screen.height / native_height;
		

		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(rx, ry, 1));
		
		if(pauseActive == true)
		{
			// Help is only reachable from the pause screen, and its back button returns to that
			// screen rather than to play.
			if(helpActive == true)
			{
				GUI.DrawTexture(new Rect(0,0,native_width,native_height), HelpScreen);
				if (GUI.Button(new Rect(backTexture.width/2, backTexture.height/2,backTexture.width, backTexture.height),backTexture,defaultStyle))
				{
					helpActive = false;
				}	
			}
			else{
				GUI.DrawTexture(new Rect(0,0,native_width,native_height), pauseTexture);
				if (GUI.Button(new Rect(552, 171,175, 58 ),ResumeTexture, ResumeStyle ))
				{
					pauseActive =false;
				}
				if (GUI.Button(new Rect(518, 571,244, 49),MainMenuTexture ,MainMenuStyle))
				{
					Application.LoadLevel("MainMenu");
				}
				if (GUI.Button(new Rect(581, 371,118, 56),HelpTexture, HelpStyle ))
				{
					helpActive =true;
				}
			}
		}
		else
		{
			if(GUI.Button(new Rect(500, 20, 100, 100),"pause"))
			{
				pauseActive = true;
			}
		}
	}
}
