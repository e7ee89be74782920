/*
 * Drives the game through typed host commands and checks the hero's running, roll, aiming, damage
 * and death, the shrine and its shield, pickups, dragon spawns, platforms, the pause menu and the
 * objective banner. Each test starts a scene and issues hold, release, key, touch, hit, set, send
 * and wait commands. It then reads positions, animation clips, renderers, inspected fields and
 * command output. Waits add up within one scene, so each timed check sits at the sum of the waits
 * before it. Prefs, and in one test the HTTP proxy, are set before Start so that the scene reads
 * them.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using Dreamlo;
using UnityEngine;
using Xunit;

public class LevelTests : HostTest
{
    // The mode stays what was chosen last, in the level select of another test too.
    public LevelTests() { GameManager.GameMode = GameManager.GameModes.Shrine; }

    /// <summary>
    /// GameObject.Find returns null for a missing name, so a missing object makes this throw and
    /// fails the test.
    /// </summary>
    static float X(string name) { return GameObject.Find(name).transform.position.x; }

    static Animation Clips(string name) { return GameObject.Find(name).GetComponent<Animation>(); }

    static int Health() { return PlayerProperties.instance.GetHealth(); }

    /// <summary>
    /// Matches whole output lines exactly, so a sound played twice counts 2.
    /// </summary>
    static int Count(string output, string line) { return output.Split('\n').Count(l => l == line); }

    [Fact]
    public void HeroRunsInTheLeftStripStopsAtTheEdgeAndIdlesWhenLetGo()
    {
        Start("main");
        // Holding at x 100 runs the hero left, to about -5 within one second.
        Run("hold 100 400");
        Run("wait 1");
        Assert.InRange(X("Player"), -5.5f, -4.5f);
        Assert.True(Clips("Arjuna").IsPlaying("run"));
        // Five more seconds would carry it far past the edge, but it stops between -21.1 and -21.
        Run("wait 5");
        Assert.InRange(X("Player"), -21.1f, -21f);
        // Holding at x 230 runs it right again, about five units in one second, to near -16.
        Run("hold 230 400");
        Run("wait 1");
        Assert.InRange(X("Player"), -16.5f, -15.5f);
        // Letting go turns the hero to a y angle of 180 and plays the clip named ideal.
        Run("release");
        Assert.Equal(180, GameObject.Find("Player").transform.eulerAngles.y);
        Assert.True(Clips("Arjuna").IsPlaying("ideal"));
    }

    [Fact]
    public void HeroStaysStillInMeditation()
    {
        Start("LevelSelect");
        // 640 390 is the Meditation button, as LevelSelectSetsModeAndLoadsLevel shows. There, the
        // same left hold that moves the hero in main leaves x at 0.
        Run("click 640 390");
        Run("hold 100 400");
        Run("wait 1");
        Assert.Equal(0, X("Player"));
    }

    [Fact]
    public void RollCoversNineUnitsInTheRunningDirectionWithTheColliderOff()
    {
        Start("main");
        // The right hold and release set the direction that the roll follows.
        Run("hold 230 400");
        Run("release");
        float start = X("Player");
        // At 0.3 s into the roll the collider is off, and the hit command reports that instead of
        // dealing damage. By 0.8 s the roll has covered nine units to three decimals and the
        // collider is back.
        Run("key R");
        Run("wait 0.3");
        Assert.False(GameObject.Find("Player").GetComponent<Collider>().enabled);
        Assert.Contains("collider is off", Run("hit Player Enemy"));
        Run("wait 0.5");
        Assert.Equal(start + 9, X("Player"), 3);
        Assert.True(GameObject.Find("Player").GetComponent<Collider>().enabled);
        Assert.DoesNotContain(Engine.Log, line => line.StartsWith("error"));
    }

    [Fact]
    public void DoubleTapRollEndsAtTheClamp()
    {
        Start("main");
        // From x -15, a nine-unit roll left would end at -24, but it stops at -20, the clamp.
        Run("set Player position -15,-3,39.3");
        Run("hold 100 400");
        Run("release");
        // A Began touch at the left hold point, with 2 as its last argument, is the double tap
        // that starts the roll.
        Run("touch Began 100 400 2");
        Run("wait 1");
        Assert.Equal(-20, X("Player"), 3);
    }

    [Fact]
    public void AimingHoldsTheHeroAndScrubsTheTurnClip()
    {
        Start("main");
        // With an arrow drag started and HelperCursor set to 315 degrees, the left hold aims
        // instead of running, so x stays 0.
        Run("send Player StartArrowDrag 30");
        Run("set HelperCursor eulerAngles 315,0,180");
        Run("hold 100 400");
        Run("wait 0.5");
        Assert.Equal(0, X("Player"));
        Assert.True(Clips("Arjuna").IsPlaying("180 turnaction 3"));
        // The turn clip is scrubbed rather than played: its time is expected at (45 / 90 + 1) /
        // 1.55 + 0.5, about 1.4677, to four decimals.
        Assert.Equal((45 / 90f + 1) / 1.55f + 0.5f, Clips("Arjuna")["180 turnaction 3"].time, 4);
        // The left touch is still held, so after StopArrowDrag the hero moves below 0.
        Run("send Player StopArrowDrag");
        Run("wait 0.5");
        Assert.True(X("Player") < 0);
    }

    [Fact]
    public void HitsCostHealthFlashAndResetTheCombo()
    {
        PlayerPrefs.SetInt("kickStartCombo", 10);
        Start("main");
        Assert.Contains("combo=10", Run("inspect StatsManager"));
        // An Enemy hit takes health to 93, 7 below the 100 that RestoreHealth gives back later. It
        // also swaps in redTex, plays arjunaHurt and sets the combo from 10 to 0. The
        // InitiateDeath line is expected in the same output.
        string output = Run("hit Player Enemy");
        Assert.Equal(93, Health());
        Assert.Equal("redTex", GameObject.Find("Player").GetComponent<Renderer>().material.mainTexture.name);
        Assert.Contains("sound arjunaHurt", output);
        Assert.Contains("error: SendMessage InitiateDeath has no receiver!", output);
        Assert.Contains("combo=0", Run("inspect StatsManager"));
        // A Projectile hit costs 7 more, leaving 86, and removes the projectile but not the Enemy.
        Run("hit Player Projectile");
        Assert.Equal(86, Health());
        Assert.Null(GameObject.Find("Projectile"));
        Assert.NotNull(GameObject.Find("Enemy"));
        Run("wait 0.1");
        Assert.Equal("bodyTexture", GameObject.Find("Player").GetComponent<Renderer>().material.mainTexture.name);
        Run("send Player RestoreHealth");
        Assert.Equal(100, Health());
        Run("wait 1");
        // A second after EnableImbaShot, the _TintColor of PlayerEffect is cyan at alpha 0.172.
        // The colors are compared by their ToString text.
        Run("send Player EnableImbaShot");
        Run("wait 1");
        Assert.Equal(new Color(0, 1, 1, 0.172f).ToString(), GameObject.Find("PlayerEffect").GetComponent<Renderer>().material.GetColor("_TintColor").ToString());
    }

    [Fact]
    public void DeathSendsTheScoreStopsDragonsAndEndsOnTheGameOverScreen()
    {
        Board board = new Board(0);
        // Pointing the proxy at this board's port lets the score sent at death reach it, instead
        // of the closed port set by HostTest.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + board.Port);
        PlayerPrefs.SetString("playerName", "Ann");
        Start("main");
        Run("set StatsManager Score 42");
        // From 5, two 7-point hits would give -9, but health stops at 0 and the death sound plays
        // once, not once per hit.
        Run("set Player health 5");
        string output = Run("hit Player Projectile") + Run("hit Player Projectile");
        Assert.Equal(0, Health());
        Assert.Equal(1, Count(output, "sound arjunaDeath"));
        Assert.True(Clips("Arjuna").IsPlaying("dead"));
        Assert.False(PowerupSpawner.instance.enabled);
        // Reading the board's pipe listing directly shows Ann and 42 as the first two fields.
        Assert.StartsWith("Ann|42|", board.Handle("/lb/code/pipe"));
        // No scene changes by 4.8 s after death; by 5.1 s both scene lines are out,
        // MemoryClearingScene first.
        Assert.DoesNotContain("scene", Run("wait 4.8"));
        Assert.Contains("scene MemoryClearingScene\nscene GameOverScene", Run("wait 0.3"));
        board.Stop();
    }

    [Fact]
    public void ShrineTakesHitsHealsAndKillsTheHeroWhenDestroyed()
    {
        Start("main");
        // The saved camera position shows the shake: the camera moves on the hit and is back
        // within half a second.
        Vector3 camera = GameObject.Find("MainCamera").transform.position;
        // Each Enemy or Projectile hit costs the shrine one health, from 8 to 7 and then 6, and
        // plays its clip named 2.
        string output = Run("hit Shrine Enemy");
        Assert.Equal(7, Shrine.instance.GetHealth());
        Assert.True(Clips("Shrine").IsPlaying("2"));
        Assert.Contains("sound shrineHit", output);
        Assert.DoesNotContain("error", output);
        Assert.NotEqual(camera, GameObject.Find("MainCamera").transform.position);
        Run("wait 0.5");
        Assert.Equal(camera, GameObject.Find("MainCamera").transform.position);
        Run("hit Shrine Projectile");
        Assert.Equal(6, Shrine.instance.GetHealth());
        // Key J plays shrineHeal and shows Flash. A second later health is 9, three above 6, and
        // Flash is hidden.
        output = Run("key J");
        Assert.Contains("sound shrineHeal", output);
        Assert.True(GameObject.Find("Flash").GetComponent<Renderer>().enabled);
        Run("wait 1");
        Assert.Equal(9, Shrine.instance.GetHealth());
        Assert.False(GameObject.Find("Flash").GetComponent<Renderer>().enabled);
        // Zero shrine health kills the hero within 0.1 s.
        Run("set Shrine health 0");
        Run("wait 0.1");
        Assert.True(Player.instance.dead);
    }

    [Fact]
    public void ShieldBlocksDamageBlinksFromFifteenSecondsAndEndsAtTwenty()
    {
        Start("main");
        Renderer shield = GameObject.Find("Shield").GetComponent<Renderer>();
        // Protection blocks the Enemy hit, so the shrine keeps its starting 8.
        Assert.Contains("sound shrineShield", Run("send Shrine EnableProtection"));
        Assert.True(shield.enabled);
        Run("hit Shrine Enemy");
        Assert.Equal(8, Shrine.instance.GetHealth());
        // The shield is still on at 14.8 s. Twelve 0.1 s samples up to 16.0 s must catch it off at
        // least once.
        Run("wait 14.8");
        Assert.True(shield.enabled);
        bool blinked = false;
        for (int i = 0; i < 12; i++)
        {
            Run("wait 0.1");
            blinked |= !shield.enabled;
        }
        Assert.True(blinked);
        // At 20.0 s (14.8 + 1.2 + 4) the shield is gone, and the next Enemy hit costs one, from 8
        // to 7.
        Run("wait 4");
        Assert.False(shield.enabled);
        Run("hit Shrine Enemy");
        Assert.Equal(7, Shrine.instance.GetHealth());
    }

    [Fact]
    public void PickupsFillTheInventoryAndVanish()
    {
        Start("main");
        foreach (string pickup in new[] { "WhitePowerup", "GreenPowerup", "BluePowerup", "RedPowerup" })
        {
            Run("hit " + pickup + " Player");
            Assert.Null(GameObject.Find(pickup));
        }
        // The four pickups put 1 in each of the last four counts, and the first count stays 0.
        Assert.Contains("powerupCounts=[0, 1, 1, 1, 1]", Run("inspect GameManager"));
    }

    [Fact]
    public void DragonsComeSoonerAtLowHealthOnAlternatingSides()
    {
        Start("main");
        Run("wait 6");
        Assert.Null(GameObject.Find("Dragon(Clone)"));
        Start("main");
        Run("set Player health 40");
        // At health 40 the first dragon comes between 4.9 and 5.9 s, tagged Enemy at x -25.
        Run("wait 4.9");
        Assert.Null(GameObject.Find("Dragon(Clone)"));
        Run("wait 1");
        GameObject first = GameObject.Find("Dragon(Clone)");
        Assert.Equal("Enemy", first.tag);
        Assert.Equal(-25, first.transform.position.x);
        // Renaming it keeps the next Find from returning this dragon, so the check at 25 is on the
        // second one.
        first.name = "FirstDragon";
        Run("wait 6");
        Assert.Equal(25, X("Dragon(Clone)"));
    }

    [Fact]
    public void PlatformsStartInARowAndRefillFromTheLeft()
    {
        Start("main");
        // Seven platforms start 4.3 apart from -13: -13, -8.7 and so on up to 12.8.
        Assert.Equal(Enumerable.Range(0, 7).Select(i => i * 4.3f - 13), PlatformManager.instance.Platforms.Select(p => p.transform.position.x));
        GameObject removed = PlatformManager.instance.Platforms[0];
        Run("send GameManager RemovePlatform Platform(Clone)");
        Assert.Equal(6, PlatformManager.instance.Platforms.Count);
        // The == goes through the type's equality operator, not the bare reference that
        // Assert.Null would test.
        Assert.True(removed == null);
        // After key R the row is again the full seven at the same positions.
        Run("key R");
        Assert.Equal(Enumerable.Range(0, 7).Select(i => i * 4.3f - 13), PlatformManager.instance.Platforms.Select(p => p.transform.position.x));
    }

    [Fact]
    public void PauseMenuResumesShowsHelpAndLeaves()
    {
        Start("main");
        Click("pause");
        Assert.True(OnScreen("pauseTexture"));
        Click("ResumeTexture");
        Assert.False(OnScreen("pauseTexture"));
        Click("pause");
        Click("HelpTexture");
        Assert.True(OnScreen("HelpScreen"));
        Click("backTexture");
        Assert.True(OnScreen("pauseTexture"));
        Click("MainMenuTexture");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void ObjectiveFadesInThenOutAndGoes()
    {
        // At 2048 by 1536 the banner is 1000 wide at x 524, which centres it: (2048 - 1000) / 2.
        Start("main", 2048, 1536);
        GUITexture banner = GameObject.Find("Objective").GetComponent<GUITexture>();
        Assert.Equal(new Rect(524, 1200, 1000, 200).ToString(), banner.pixelInset.ToString());
        // The banner is gray at 1.2 s and at 3.7 s, and clear at 5.2 s while the object still
        // exists. By 6.0 s the object is gone.
        Run("wait 1.2");
        Assert.Equal(Color.gray.ToString(), banner.color.ToString());
        Run("wait 2.5");
        Assert.Equal(Color.gray.ToString(), banner.color.ToString());
        Run("wait 1.5");
        Assert.Equal(Color.clear.ToString(), banner.color.ToString());
        Assert.NotNull(GameObject.Find("Objective"));
        Run("wait 0.8");
        Assert.Null(GameObject.Find("Objective"));
    }
}
