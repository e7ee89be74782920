using UnityEngine;

/// <summary>
/// The MemoryClearingScene scene's script: collects memory, then loads levelName.
/// </summary>
public class LevelToLoad : MonoBehaviour {

    public static string levelName;

    void Start()
    {
        System.GC.Collect();
        Application.LoadLevel(levelName);
    }
}
