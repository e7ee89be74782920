using UnityEngine;
using System.Collections;

/// <summary>
/// The round's score and combo. Kept across loads like SoundManager, so the game over screen reads
/// the score of the game just played; a later copy destroys itself. A scene with the hero starts a
/// new round: Score 0, combo the equipped kick-start.
/// </summary>
public class StatsManager : MonoBehaviour {

    public static StatsManager Instance;

    // Set by the scoring of kills, which is not in these scripts, or by the inspector.
    public int Score;

    [SerializeField]
    private int combo;

    // The same board and private code that LeaderBoardScript writes to.
    private string PRIVATEURL = "http://dreamlo.com/lb/YOUR_PRIVATE_CODE";

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void OnLevelWasLoaded(int level)
    {
        if (Player.instance != null)
        {
            Score = 0;
            combo = PlayerPrefs.GetInt("kickStartCombo");
        }
    }

    public void ResetCombo()
    {
        combo = 0;
    }

    /// <summary>
    /// Puts playerName and Score into the local top five, name1/score1 the highest. The first row
    /// the score beats takes it and each lower row moves down one; the fifth falls off.
    /// </summary>
    public void AddScoreLocally()
    {
        string name = PlayerPrefs.GetString("playerName");
        int score = Score;
        for (int i = 1; i <= 5; i++)
        {
            int rowScore = PlayerPrefs.GetInt("score" + i);
            if (score > rowScore)
            {
                string rowName = PlayerPrefs.GetString("name" + i);
                PlayerPrefs.SetString("name" + i, name);
                PlayerPrefs.SetInt("score" + i, score);
                name = rowName;
                score = rowScore;
            }
        }
    }

    public void SaveHighScoresGlobally()
    {
        StartCoroutine(AddScore());
    }

    IEnumerator AddScore()
    {
        WWW www = new WWW(PRIVATEURL + "/add/" + WWW.EscapeURL(PlayerPrefs.GetString("playerName")) + "/" + Score.ToString());
        yield return www;
    }
}
