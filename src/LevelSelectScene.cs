/*
 * Draws three centred buttons with immediate-mode GUI; a click stores the mode in the static
 * GameManager.GameMode and then loads that mode's scene.
 */
using UnityEngine;

public class LevelSelectScene : MonoBehaviour {

	[SerializeField]
	private float buttonWidth=200;
	[SerializeField]
	private float buttonHeight=100;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnGUI()
	{
		// The left edge is screen centre minus half the width; rows at 100, 220 and 340 leave
		// 20-pixel gaps at the default 100-pixel height.
		if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth / 2, 100, buttonWidth, buttonHeight), "Shrine Mode"))
		{
			GameManager.GameMode = GameManager.GameModes.Shrine;
			Application.LoadLevel("main");
        }

		if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth / 2, 220, buttonWidth, buttonHeight), "Survival Mode"))
		{
			GameManager.GameMode = GameManager.GameModes.Survival;
			Application.LoadLevel("Survival");
		}

		if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth / 2, 340, buttonWidth, buttonHeight), "Meditation Mode"))
		{
			GameManager.GameMode = GameManager.GameModes.Meditation;
			Application.LoadLevel("Meditation");
			
		}
	}
}
