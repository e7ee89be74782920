/*
 * Checks the global and local leaderboards and the game over screen. xUnit makes a new instance
 * for each test, so each test gets its own Board; the HTTP proxy points at its port, and Dispose
 * stops it. Tests add entries to the board or read it directly through Handle, using board paths.
 * Local scores are kept in prefs as name1 to name5 and score1 to score5, seeded with LocalRows and
 * read with LocalTopFive.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Dreamlo;
using UnityEngine;
using Xunit;

public class ScoreTests : HostTest, IDisposable
{
    readonly Board board = new Board(0);

    public ScoreTests() { HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + board.Port); }

    public void Dispose() { board.Stop(); }

    /// <summary>
    /// Columns are found by label x: 250 for names, 850 for scores and 540 for the game over
    /// figures.
    /// </summary>
    static string[] Column(float x) { return GUI.screen.Where(d => d.kind == "label" && d.rect.x == x).Select(d => d.text).ToArray(); }

    static void LocalRows(params object[] rows)
    {
        // Arguments alternate name and score, and pair i goes to name(i+1) and score(i+1). An odd
        // last argument is ignored.
        for (int i = 0; i < rows.Length / 2; i++)
        {
            PlayerPrefs.SetString("name" + (i + 1), (string)rows[2 * i]);
            PlayerPrefs.SetInt("score" + (i + 1), (int)rows[2 * i + 1]);
        }
    }

    /// <summary>
    /// An empty place reads " 0": the empty-string default, a space and score 0.
    /// </summary>
    static string[] LocalTopFive() { return Enumerable.Range(1, 5).Select(i => PlayerPrefs.GetString("name" + i) + " " + PlayerPrefs.GetInt("score" + i)).ToArray(); }

    [Fact]
    public void GlobalTabListsAtMostTwelveBestFirstNoNameTwice()
    {
        // Scores are 10 per index, from 10 to 140, and P14 is sent once more with 5.
        for (int i = 1; i <= 14; i++)
            board.Handle("/lb/code/add/P" + i + "/" + i * 10);
        board.Handle("/lb/code/add/P14/5");
        Start("LeaderBoardScene");
        // Twelve of the fourteen names show, P14 down to P3, with P14 once at its higher 140.
        Assert.Equal(Enumerable.Range(3, 12).Reverse().Select(i => "P" + i), Column(250));
        Assert.Equal("140", Column(850)[0]);
    }

    [Fact]
    public void GlobalTabOpensEmptyWithoutServerOrOnAnErrorReply()
    {
        // With the board stopped the request fails. Start reports no error, and the board texture
        // still draws with no rows.
        board.Stop();
        Assert.DoesNotContain("error", Start("LeaderBoardScene"));
        Assert.Empty(Column(250));
        Assert.True(OnScreen("boardTexture"));

        // A server that answers every request with one line of text.
        TcpListener server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        Task.Run(() =>
        {
            using (TcpClient client = server.AcceptTcpClient())
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream);
                // Reads request lines up to the blank line that ends the headers, then writes a
                // 200 whose 21-byte body is an error line. Only one connection is served.
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 21\r\nConnection: close\r\n\r\nError: no such board\n"));
            }
        });
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
        Assert.DoesNotContain("error", Start("LeaderBoardScene"));
        server.Stop();
        Assert.Empty(Column(250));
        Assert.True(OnScreen("boardTexture"));
    }

    [Fact]
    public void TabButtonSwitchesToTheLocalTopFiveAndBack()
    {
        LocalRows("Ann", 900, "Ben", 700, "Cy", 500, "Dee", 300, "Eve", 100);
        Start("LeaderBoardScene");
        // globalTextureOn switches to the five local rows in stored order, and globalTextureOff
        // goes back to the empty global tab.
        Click("globalTextureOn");
        Assert.Equal(new[] { "Ann", "Ben", "Cy", "Dee", "Eve" }, Column(250));
        Assert.Equal(new[] { "900", "700", "500", "300", "100" }, Column(850));
        Click("globalTextureOff");
        Assert.True(OnScreen("globalTextureOn"));
        Assert.Empty(Column(250));
    }

    [Fact]
    public void LeaderboardBackLoadsMainMenu()
    {
        Start("LeaderBoardScene");
        Click("backTexture");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void GameOverRecordsAndShowsTheScoreOfTheGameJustPlayed()
    {
        LocalRows("Ann", 900, "Ben", 40);
        PlayerPrefs.SetString("playerName", "Cy");
        PlayerPrefs.SetInt("gemCount", 77);
        PlayerPrefs.SetInt("kickStartCombo", 10);
        Start("main");
        Run("set StatsManager Score 321");
        Run("load GameOverScene");
        // Cy's 321 goes between Ann 900 and Ben 40. The column shows the score and then the gem
        // count, and the effects are reset.
        Assert.Equal(new[] { "Ann 900", "Cy 321", "Ben 40", " 0", " 0" }, LocalTopFive());
        Assert.Equal(new[] { "321", "77" }, Column(540));
        Assert.Equal(new[] { 1, 1, 0, 0 }, PrefInts("scoreMultiplier", "gemMultiplier", "kickStartCombo", "arrowUpgrade"));
        Click("mainMenuTexture");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    static void HeroDies()
    {
        Run("set Player health 7");
        Run("hit Player Enemy");
        // Seven health and one 7-point Enemy hit kill the hero. Six seconds passes the scene
        // change that comes about five seconds after death.
        Run("wait 6");
    }

    [Fact]
    public void RestartedRoundStartsItsScoreAtZero()
    {
        LoadingScene.LevelToLoad = "main";
        PlayerPrefs.SetString("playerName", "Cara");
        Start("main");
        Run("set StatsManager Score 250");
        HeroDies();
        Assert.Equal("250", Column(540)[0]);
        Click("restartTexture");
        HeroDies();
        // The second round shows 0. A 0 does not displace the empty 0 places, so Cara is listed
        // once.
        Assert.Equal("0", Column(540)[0]);
        Assert.Equal(new[] { "Cara 250", " 0", " 0", " 0", " 0" }, LocalTopFive());
    }

    [Fact]
    public void RestartPlaysTheLevelLastChosen()
    {
        LoadingScene.LevelToLoad = "Survival";
        Start("GameOverScene");
        // Restart goes through LoadingScene to the level named in LoadingScene.LevelToLoad.
        Assert.Contains("scene LoadingScene\nscene Survival", Click("restartTexture"));
    }

    [Fact]
    public void SubmittedScoreShowsOnTheGlobalTab()
    {
        // The name holds a space and must come back whole from the board.
        PlayerPrefs.SetString("playerName", "Cy Dee");
        Start("main");
        Run("set StatsManager Score 321");
        Run("send StatsManager SaveHighScoresGlobally");
        Run("load LeaderBoardScene");
        Assert.Equal(new[] { "Cy Dee" }, Column(250));
        Assert.Equal(new[] { "321" }, Column(850));
    }

    [Fact]
    public void LocalTopFiveKeepsItsOrder()
    {
        Start("GameOverScene");
        // Rows are seeded after Start, so whatever the scene did with prefs on loading has already
        // run.
        LocalRows("A", 900, "B", 700, "C", 500, "D", 300, "E", 100);
        PlayerPrefs.SetString("playerName", "N");
        Run("set StatsManager Score 600");
        Run("send StatsManager AddScoreLocally");
        // 600 goes third and E 100 drops off. 250 is below the lowest 300 and changes nothing.
        // 1000 goes first and D drops off, leaving N listed twice.
        Assert.Equal(new[] { "A 900", "B 700", "N 600", "C 500", "D 300" }, LocalTopFive());
        Run("set StatsManager Score 250");
        Run("send StatsManager AddScoreLocally");
        Assert.Equal(new[] { "A 900", "B 700", "N 600", "C 500", "D 300" }, LocalTopFive());
        Run("set StatsManager Score 1000");
        Run("send StatsManager AddScoreLocally");
        Assert.Equal(new[] { "N 1000", "A 900", "B 700", "N 600", "C 500" }, LocalTopFive());
    }
}
