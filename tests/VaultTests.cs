/*
 * Drives the upgrades menu scene through the HostTest harness: each test seeds PlayerPrefs, starts
 * the scene, clicks drawn textures or replays touch commands, and then checks the labels in
 * GUI.screen, PlayerPrefs, or the scroll position of the "Vault" object. The helpers find labels
 * by their x coordinate alone, so moving those labels breaks every test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class VaultTests : HostTest
{
    static string GemsShown() { return GUI.screen.First(d => d.kind == "label" && d.rect.x == 620).text; }

    /// <summary>
    /// Takes the row-th label at x 206.5 in drawing order. ElementAt throws if fewer labels are
    /// drawn.
    /// </summary>
    static string StockShown(int row) { return GUI.screen.Where(d => d.kind == "label" && d.rect.x == 206.5f).ElementAt(row).text; }

    static float Scroll() { return GameObject.Find("Vault").GetComponent<GUITouchScroll>().scrollPosition.y; }

    [Fact]
    public void BuyingAnItemAndUnlockingAnUpgradeSpendGems()
    {
        // With 700 gems, buying row 1 must leave 600 and unlocking the upgrade must leave 100.
        PlayerPrefs.SetInt("gemCount", 700);
        Start("UpgradesMenu");
        Click("buyTexture", 1);
        Assert.Equal("1", StockShown(1));
        Assert.Equal("600", GemsShown());
        Click("upgradeTextureInActive");
        Assert.Equal(2, GUI.screen.Count(d => d.text == "lockTexture"));
        Click("buyTexture", 0);
        Assert.Equal(1, PlayerPrefs.GetInt("upgrade1Unlocked"));
        Assert.Equal("100", GemsShown());
        Assert.Equal(1, GUI.screen.Count(d => d.text == "lockTexture"));
        Assert.Equal(1, GUI.screen.Count(d => d.text == "buyTexture"));
    }

    [Fact]
    public void PurchaseNeedsEnoughGems()
    {
        PlayerPrefs.SetInt("gemCount", 50);
        Start("UpgradesMenu");
        // With 50 gems, row 0 cannot be bought and the stored count stays 50. Row 2 can be bought
        // and spends exactly 50.
        Click("buyTexture", 0);
        Assert.Equal("0", StockShown(0));
        Assert.Equal(50, PlayerPrefs.GetInt("gemCount"));
        Click("buyTexture", 2);
        Assert.Equal("1", StockShown(2));
        Assert.Equal("0", GemsShown());
    }

    [Fact]
    public void BackSavesTheStockForTheNextVisit()
    {
        PlayerPrefs.SetInt("gemCount", 1000);
        PlayerPrefs.SetInt("25KickStart", 2);
        Start("UpgradesMenu");
        Click("buyTexture", 0);
        Click("backTexture");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt("ScoreMultiplier"));
        // The stock must also reach the file named by the PLAYERPREFS variable, not only the
        // stored values in memory.
        Assert.Contains("ScoreMultiplier=1", System.IO.File.ReadAllText(System.Environment.GetEnvironmentVariable("PLAYERPREFS")));
        Start("UpgradesMenu");
        Assert.Equal("1", StockShown(0));
        Run("touch Moved 600 400 0 -300");
        // Row 4 is read after a 300-point drag and must show the 2 seeded under "25KickStart".
        Assert.Equal("2", StockShown(4));
    }

    [Fact]
    public void TouchesDragFlickAndPickRows()
    {
        Start("UpgradesMenu");
        Run("touch Moved 600 400 0 -100");
        Assert.Equal(100, Scroll());

        Run("touch Ended 600 400 0 -30");
        float top = 0, last = 0;
        bool turnedBack = false;
        for (int i = 0; i < 40; i++)
        {
            Run("wait 0.02");
            // Set only when the scroll drops after its peak has reached 245, so a flick must
            // settle back rather than stop at its maximum.
            turnedBack |= top == 245 && Scroll() < last;
            top = System.Math.Max(top, last = Scroll());
        }
        Assert.Equal(245, top);
        Assert.True(turnedBack);
        Click("upgradeTextureInActive");
        Run("touch Moved 600 400 0 -100");
        // After the upgrade tab is clicked, the same 100-point drag leaves the scroll at 0.
        Assert.Equal(0, Scroll());

        Run("touch Began 600 300");
        Assert.Contains("Player selected row 0", Run("touch Ended 600 300"));
        // At 1920x1200, the touch point 900,450 must still pick row 0.
        Start("UpgradesMenu", 1920, 1200);
        Run("touch Began 900 450");
        Assert.Contains("Player selected row 0", Run("touch Ended 900 450"));
        Run("touch Moved 1700 1050 0 -100");
        Assert.Equal(100, Scroll());
    }
}
