using UnityEngine;

/// <summary>
/// The player's gems, read from PlayerPrefs "gemCount", the key the vault spends.
/// </summary>
public class GemManager : MonoBehaviour {

    public static GemManager Instance;

    public int gemCount;

    void Awake()
    {
        Instance = this;
        gemCount = PlayerPrefs.GetInt("gemCount");
    }
}
