/*
 * Checks the main menu, help, level select and the scenes that only forward to another. It covers
 * the name field, the sound toggle, the scene buttons at two screen sizes, the reset of effects on
 * opening and the mode each level button sets.
 */
using UnityEngine;
using Xunit;

public class MenuTests : HostTest
{
    [Fact]
    public void NameFieldStoresWhatIsTyped()
    {
        Start("MainMenu");
        // The click at 200 70 focuses the name field.
        Run("click 200 70");
        Run("type Alice");
        Assert.Equal("Alice", PlayerPrefs.GetString("playerName"));
        string output = Run("type");
        // Typing nothing stores an empty string; the default "unset" shows that the key exists
        // rather than being missing.
        Assert.Equal(string.Empty, PlayerPrefs.GetString("playerName", "unset"));
        Assert.DoesNotContain("error", output);
    }

    [Fact]
    public void SoundButtonSwitchesMusicAndTexture()
    {
        Start("MainMenu");
        Click("SoundOnTexture");
        // The toggle writes AudioBool as 0 or 1 and switches both the music source and the texture
        // drawn.
        Assert.Equal(0, PlayerPrefs.GetInt("AudioBool"));
        Assert.False(SoundManager.Instance.audio.enabled);
        Assert.True(OnScreen("SoundOffTexture"));
        string output = Click("SoundOffTexture");
        Assert.Equal(1, PlayerPrefs.GetInt("AudioBool"));
        Assert.True(SoundManager.Instance.audio.enabled);
        Assert.True(OnScreen("SoundOnTexture"));
        Assert.Contains("sound buttonSound", output);
    }

    // Button middles in the 1280x800 design space, clicked at that size and scaled to 1920x1200.
    [Theory]
    [InlineData(632.5f, 616, "LoadoutScene")]
    [InlineData(897.5f, 629.5f, "HelpScene")]
    [InlineData(370, 628, "UpgradesMenu")]
    [InlineData(145.5f, 627.5f, "LeaderBoardScene")]
    public void MenuButtonsLoadTheirScenesAtAnyScreenSize(float x, float y, string scene)
    {
        foreach (float scale in new[] { 1f, 1.5f })
        {
            Start("MainMenu", (int)(1280 * scale), (int)(800 * scale));
            // At scale 1.5 the first case clicks at 948.75, 924.
            string output = Run($"click {x * scale} {y * scale}");
            Assert.Equal(scene, Application.loadedLevelName);
            Assert.Contains("sound buttonSound", output);
        }
    }

    [Fact]
    public void OpeningTheMenuResetsTheEffects()
    {
        PlayerPrefs.SetInt("scoreMultiplier", 2);
        PlayerPrefs.SetInt("gemMultiplier", 2);
        PlayerPrefs.SetInt("kickStartCombo", 15);
        PlayerPrefs.SetInt("arrowUpgrade", 2);
        Start("MainMenu");
        // Opening MainMenu resets the four effects to 1, 1, 0 and 0.
        Assert.Equal(new[] { 1, 1, 0, 0 }, PrefInts("scoreMultiplier", "gemMultiplier", "kickStartCombo", "arrowUpgrade"));
    }

    [Fact]
    public void HelpBackButtonLoadsMainMenu()
    {
        Start("HelpScene");
        Run("click 100 80");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Theory]
    [InlineData(150, GameManager.GameModes.Shrine, "main")]
    [InlineData(270, GameManager.GameModes.Survival, "Survival")]
    [InlineData(390, GameManager.GameModes.Meditation, "Meditation")]
    public void LevelSelectSetsModeAndLoadsLevel(int y, GameManager.GameModes mode, string scene)
    {
        // The mode is first moved one step on, modulo 3, to a different mode, so the check can
        // pass only through the click.
        GameManager.GameMode = (GameManager.GameModes)(((int)mode + 1) % 3);
        Start("LevelSelect");
        Run($"click 640 {y}");
        Assert.Equal(mode, GameManager.GameMode);
        Assert.Equal(scene, Application.loadedLevelName);
    }

    [Fact]
    public void ForwardingScenesLoadTheirTargets()
    {
        // Both forwarding scenes read a static target that is set before their scene starts.
        LoadingScene.LevelToLoad = "HelpScene";
        Start("LoadingScene");
        Assert.Equal("HelpScene", Application.loadedLevelName);
        LevelToLoad.levelName = "LeaderBoardScene";
        Start("MemoryClearingScene");
        Assert.Equal("LeaderBoardScene", Application.loadedLevelName);
    }
}
