/*
 * Checks the loadout screen: equipping from stock into slots, tabs, scrolling, the limits on
 * slots, stock, locks and kick-start combos, and what Play and Back write to prefs. Stock counts
 * and unlocks are seeded in prefs before LoadoutScene starts. The tests then click the equip
 * column and read slot textures, stock labels and prefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LoadoutTests : HostTest
{
    // Equip buttons are at x 990.1 to 1090.1, rows 114 apart from y 187.
    static string Equip(int row) { return Run($"click 1040 {227 + 114 * row}"); }

    /// <summary>
    /// Stock counts are the labels drawn at x 166.5, taken in draw order.
    /// </summary>
    static string StockShown(int row) { return GUI.screen.Where(d => d.kind == "label" && d.rect.x == 166.5f).ElementAt(row).text; }

    /// <summary>
    /// Slots are the drawn textures named loadoutTextures plus an item number, in draw order.
    /// </summary>
    static string[] Slots() { return GUI.screen.Where(d => d.text.StartsWith("loadoutTextures")).Select(d => d.text).ToArray(); }

    [Fact]
    public void EquipFillsASlotFromStockAndUnequipGivesItBack()
    {
        PlayerPrefs.SetInt("GemMultiplier", 2);
        PlayerPrefs.SetInt("TotalCoins", 500);
        Start("LoadoutScene");
        Assert.Equal(500, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal("2", StockShown(1));
        // Row 1 is clicked at y 341 (227 + 114). It moves one item from stock 2 into a slot, and
        // the same click later puts it back.
        Equip(1);
        Assert.Equal(new[] { "loadoutTextures1" }, Slots());
        Assert.Equal("1", StockShown(1));
        Assert.True(OnScreen("unequipTexture"));
        Equip(1);
        Assert.Empty(Slots());
        Assert.Equal("2", StockShown(1));
    }

    [Fact]
    public void PlayGoesToTutorialThenStoryThenMainWithTheEffectsWritten()
    {
        PlayerPrefs.SetInt("ScoreMultiplier", 1);
        PlayerPrefs.SetInt("10KickStart", 1);
        PlayerPrefs.SetInt("upgrade2Unlocked", 1);
        Start("LoadoutScene");
        Equip(0);
        Equip(3);
        // upgradeTextureInActive switches to the upgrades tab, whose row 1 is the unlocked second
        // upgrade.
        Click("upgradeTextureInActive");
        Equip(1);
        // Play writes the effects and uses up the equipped stock. Reading with default 1 tells a
        // written 0 apart from a missing key. The first three plays go to tutorial, then
        // StoryScene, then main.
        Assert.Contains("scene LoadingScene\nscene tutorial", Click("playTexture"));
        Assert.Equal(new[] { 2, 1, 10, 2, 0, 0 }, new[] { "scoreMultiplier", "gemMultiplier", "kickStartCombo", "arrowUpgrade",
                                                          "ScoreMultiplier", "10KickStart" }.Select(k => PlayerPrefs.GetInt(k, 1)));
        Start("LoadoutScene");
        Assert.Contains("scene LoadingScene\nscene StoryScene", Click("playTexture"));
        Start("LoadoutScene");
        Assert.Contains("scene LoadingScene\nscene main", Click("playTexture"));
        // Nothing is equipped on the third play, so scoreMultiplier is back at 1.
        Assert.Equal(1, PlayerPrefs.GetInt("scoreMultiplier"));
    }

    static float FirstRowY() { return GUI.screen.First(d => d.text == "vaultBarTexture").rect.y; }

    [Fact]
    public void DragsScrollTheOpenTabsListAtAnyScreenSize()
    {
        Start("LoadoutScene", 1920, 1200);
        float top = FirstRowY();
        // At 1.5 times the 1280 by 800 size, a drag of -100 moves the list 150. After the tab
        // switch, the first row is at the original top even after a drag.
        Run("touch Moved 1800 950 0 -100");
        Assert.Equal(top - 150, FirstRowY());
        Click("upgradeTextureInActive");
        Run("touch Moved 600 400 0 -100");
        Assert.Equal(top, FirstRowY());
    }

    [Fact]
    public void OnlyOneKickStartComboAtATime()
    {
        PlayerPrefs.SetInt("5KickStart", 1);
        PlayerPrefs.SetInt("20KickStart", 1);
        Start("LoadoutScene");
        Equip(2);
        Run("touch Moved 600 400 0 -200");
        // After the 200-pixel drag, row 3's place holds row 5. The second combo replaces the
        // first, and row 2 shows stock 1 again once scrolled back.
        Equip(5 - 2);
        Assert.Equal(new[] { "loadoutTextures5" }, Slots());
        Run("touch Moved 600 400 0 200");
        Assert.Equal("1", StockShown(2));
    }

    [Fact]
    public void NothingGoesIntoFullSlotsAndLockedOrOutOfStockItemsCannotBeEquipped()
    {
        PlayerPrefs.SetInt("ScoreMultiplier", 1);
        PlayerPrefs.SetInt("GemMultiplier", 1);
        PlayerPrefs.SetInt("5KickStart", 1);
        PlayerPrefs.SetInt("upgrade1Unlocked", 1);
        Start("LoadoutScene");
        // Row 3 has no stock, so its button is equipTextureOff and nothing is equipped.
        Equip(3);
        Assert.Empty(Slots());
        Assert.Equal("equipTextureOff", GUI.screen.Where(d => d.text.Contains("quipTexture")).ElementAt(3).text);
        Equip(0);
        Equip(1);
        Equip(2);
        // With three slots filled from rows 0 to 2, the upgrade tab's items find no room.
        Click("upgradeTextureInActive");
        Equip(0);
        Equip(1);
        Assert.Equal(new[] { "loadoutTextures0", "loadoutTextures1", "loadoutTextures2" }, Slots());
        // Back on the shop tab row 0 is unequipped. Only the first upgrade is unlocked, so
        // loadoutTextures7 takes the freed first slot.
        Click("shopTextureInActive");
        Equip(0);
        Click("upgradeTextureInActive");
        Equip(1);
        Equip(0);
        Assert.Equal(new[] { "loadoutTextures7", "loadoutTextures1", "loadoutTextures2" }, Slots());
    }

    [Fact]
    public void SecondArrowUpgradeReplacesTheFirst()
    {
        PlayerPrefs.SetInt("upgrade1Unlocked", 1);
        PlayerPrefs.SetInt("upgrade2Unlocked", 1);
        Start("LoadoutScene");
        Click("upgradeTextureInActive");
        Equip(0);
        Equip(1);
        // Equipping the second upgrade after the first leaves only loadoutTextures8.
        Assert.Equal(new[] { "loadoutTextures8" }, Slots());
    }

    [Fact]
    public void BackUnequipsEverythingAndReturnsTheStock()
    {
        PlayerPrefs.SetInt("ScoreMultiplier", 1);
        PlayerPrefs.SetInt("10KickStart", 3);
        Start("LoadoutScene");
        Equip(0);
        Equip(3);
        Click("backTexture");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        // Back returns the stock (1 and 3), and the menu leaves the effects at 1 and 0.
        Assert.Equal(new[] { 1, 3, 1, 0 }, PrefInts("ScoreMultiplier", "10KickStart", "scoreMultiplier", "kickStartCombo"));
    }
}
