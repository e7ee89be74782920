using UnityEngine;

/// <summary>
/// Holds the game mode chosen before a level loads, and ends the round.
/// </summary>
public class GameManager : MonoBehaviour {

    public enum GameModes { Shrine, Survival, Meditation }

    public static GameModes GameMode;

    public static GameManager Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The round is over: no more dragons spawn.
    /// </summary>
    public void gameEnded()
    {
        PowerupSpawner.instance.enabled = false;
    }
}
