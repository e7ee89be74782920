using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game through the host's scene table and typed commands, as a person does, with the
/// prefs in a file of the tests' own, emptied before each test.
/// </summary>
public abstract class HostTest
{
    protected HostTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Path.GetTempPath(), "tests-playerprefs.txt"));
        PlayerPrefs.DeleteAll();
        // The leaderboard's requests go to a closed local port unless a test starts the server stand-in.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:1");
    }

    protected static string Start(string scene, int width = 1280, int height = 800) { return Host.Start(scene, width, height); }

    protected static string Run(string command) { return Host.Run(command); }

    protected static string Run(FormattableString command) { return Host.Run(FormattableString.Invariant(command)); }

    /// <summary>Clicks the middle of the index-th thing on the screen drawn with that text or texture.</summary>
    protected static string Click(string text, int index = 0)
    {
        Rect r = GUI.screen.Where(d => d.text == text).ElementAt(index).rect;
        return Run($"click {r.x + r.width / 2} {r.y + r.height / 2}");
    }

    protected static int[] PrefInts(params string[] keys) { return keys.Select(k => PlayerPrefs.GetInt(k)).ToArray(); }

    protected static bool OnScreen(string text) { return GUI.screen.Any(d => d.text == text); }
}
