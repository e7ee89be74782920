using UnityEngine;

/// <summary>
/// The LoadingScene scene's script: loads LevelToLoad, which starts as main so a restart plays again.
/// </summary>
public class LoadingScene : MonoBehaviour {

    public static string LevelToLoad = "main";

    void Start()
    {
        Application.LoadLevel(LevelToLoad);
    }
}
