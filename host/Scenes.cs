/*
 * Builds each scene's objects in code: Register pairs every scene name with a builder, and Scene
 * wraps each builder so a SoundManager is added after it. Builders create objects with New and
 * attach components with Add, which sets named fields by reflection through Field and then lets
 * Blanks fill any Texture, AudioClip, style, skin or content still null. Items gives one shop
 * field list to both the vault and the loadout, and Level builds the playable scenes, with or
 * without a shrine.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The scene table: each scene's objects, components and the values the inspector would hold, which
/// the engine would load from its scene files. Missing art is a blank placeholder named after its
/// field.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Host calls this only on its first Start, so each name is registered once. main and tutorial
    /// build the same level with a shrine, Survival and Meditation the same level without one.
    /// </summary>
    public static void Register()
    {
        Scene("MainMenu", MainMenu);
        Scene("HelpScene", () => Add<HelpScreen>(New("Help")));
        Scene("LeaderBoardScene", LeaderBoard);
        Scene("UpgradesMenu", Vault);
        Scene("LoadoutScene", Loadout);
        Scene("LoadingScene", () => Add<LoadingScene>(New("Loading")));
        Scene("MemoryClearingScene", () => Add<LevelToLoad>(New("MemoryClearing")));
        Scene("GameOverScene", GameOver);
        Scene("LevelSelect", () => Add<LevelSelectScene>(New("LevelSelect")));
        Scene("main", () => Level(true));
        Scene("tutorial", () => Level(true));
        Scene("Survival", () => Level(false));
        Scene("Meditation", () => Level(false));
        // Its content is not in these scripts.
        Scene("StoryScene", () => { });
    }

    /// <summary>Every scene also holds a SoundManager with its AudioSource and blank clips.</summary>
    static void Scene(string name, System.Action build)
    {
        // The SoundManager is made after build; when one is already kept from an earlier scene,
        // SoundManager.Awake destroys this new copy.
        Engine.AddScene(name, () =>
        {
            build();
            GameObject sound = New("SoundManager");
            Add<AudioSource>(sound, "clip", new AudioClip("music"));
            Add<SoundManager>(sound);
        });
    }

    static GameObject New(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        // The parent is set before localPosition so x, y and z are offsets from the parent; with
        // no parent they are the world position.
        go.transform.parent = parent == null ? null : parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>Adds a component with inspector values given as field, value pairs, then fills the empty art.</summary>
    static T Add<T>(GameObject go, params object[] fieldValues) where T : Component, new()
    {
        T component = go.AddComponent<T>();
        // Arguments alternate field name and value. An odd count throws at fieldValues[i + 1], a
        // name that no class in the chain declares makes Field return null and the call throw, and
        // a value of the wrong type makes SetValue throw.
        for (int i = 0; i < fieldValues.Length; i += 2)
            Field(typeof(T), (string)fieldValues[i]).SetValue(component, fieldValues[i + 1]);
        // This runs after the given values, so only fields still null get placeholders, and a
        // value passed in, such as a sized texture, is kept.
        Blanks(component);
        return component;
    }

    public static FieldInfo Field(System.Type type, string name)
    {
        // Walks up the base types because GetField on a derived type does not find a private field
        // declared in a base class. The most derived declaration wins, and Host.Set finds fields
        // the same way.
        for (System.Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (f != null)
                return f;
        }
        return null;
    }

    /// <summary>Every empty Texture or AudioClip field gets a blank named after it; every empty style, skin or content a default one.</summary>
    static void Blanks(object component)
    {
        // Unlike Field, this does not walk base types, so a private art field declared in a base
        // class stays null.
        foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
        {
            if (f.GetValue(component) != null)
                continue;
            // Types are compared exactly, so a Texture[] or AudioClip[] field is left null; scenes
            // that need arrays pass them in, built by Blanks(name, count).
            if (f.FieldType == typeof(Texture))
                f.SetValue(component, Blank(f.Name));
            else if (f.FieldType == typeof(AudioClip))
                f.SetValue(component, new AudioClip(f.Name));
            else if (f.FieldType == typeof(GUIStyle) || f.FieldType == typeof(GUISkin) || f.FieldType == typeof(GUIContent))
                f.SetValue(component, System.Activator.CreateInstance(f.FieldType));
        }
    }

    static Texture Blank(string name, int width = 100, int height = 80)
    {
        return new Texture(name, width, height);
    }

    static Texture[] Blanks(string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => Blank(name + i)).ToArray();
    }

    static void MainMenu()
    {
        Camera cam = Add<Camera>(New("MainCamera", null, 0, 0, -10));
        ParticleAnimator anim1 = Add<ParticleAnimator>(New("Lightning1", New("LightningRight")));
        ParticleAnimator anim2 = Add<ParticleAnimator>(New("Lightning2", New("LightningLeft")));
        Add<MainMenu_Script>(New("MainMenu"), "cam", cam, "anim1", anim1, "anim2", anim2,
            "nameBoardTexture", Blank("nameBoardTexture", 400, 100), "nameFieldRect", new Rect(60, 40, 320, 60));
    }

    static void LeaderBoard()
    {
        string[] keys = { "name1", "name2", "name3", "name4", "name5" };
        // Score keys come from the name keys by replacing "name", so name3 pairs with score3, the
        // keys StatsManager.AddScoreLocally writes.
        Add<LeaderBoardScript>(New("LeaderBoard"), "names", new string[5], "scores", new string[5],
            "playerPrefsNameKeys", keys, "playerPrefsScoreKeys", keys.Select(k => k.Replace("name", "score")).ToArray(),
            "globalTexture", Blank("globalTexture", 200, 73));
    }

    static readonly string[] itemNames = { "Score Multiplier", "Gem Multiplier", "5 Kick Start", "10 Kick Start", "15 Kick Start", "20 Kick Start", "25 Kick Start" };
    static readonly string[] itemDescriptions = { "Doubles the score of one game", "Doubles the gems of one game", "The combo starts at 5",
                                                  "The combo starts at 10", "The combo starts at 15", "The combo starts at 20", "The combo starts at 25" };
    static readonly int[] itemCosts = { 100, 100, 50, 100, 150, 200, 250 };

    /// <summary>The shop's seven items and two upgrades, as both the vault and the loadout list them.</summary>
    static object[] Items()
    {
        // numRows_1 and numRows_2 are 7 and 2, the lengths of the shop and upgrade arrays given
        // here; shop entry 2, 5 Kick Start, costs 50.
        return new object[] { "shopItemsName", itemNames, "shopItemsDescription", itemDescriptions, "shopItemsCost", itemCosts,
            "upgradeItemsName", new[] { "Arrow Upgrade 1", "Arrow Upgrade 2" },
            "upgradeItemsDescription", new[] { "Stronger arrows", "Strongest arrows" }, "upgradeItemsCost", new[] { 500, 1000 },
            "upgradePlayerPrefsName", new[] { "upgrade1Unlocked", "upgrade2Unlocked" },
            "shopItemTextures", Blanks("shopItemTextures", 7), "upgradeItemTextures", Blanks("upgradeItemTextures", 2),
            "shopAvailableItems", new int[7], "upgradesAvailableUnlocks", new int[2], "numRows_1", 7, "numRows_2", 2 };
    }

    static void Vault()
    {
        // windowMargin.y is the window's top (150) and the rows' inset (25): a tap's row index is the row under it.
        Add<GUITouchScroll>(New("Vault"), Items().Concat(new object[] {
            "listMargin", new Vector2(40, 30), "windowMargin", new Vector2(66.5f, 175) }).ToArray());
    }

    static void Loadout()
    {
        // The three slots start at -1. comboCategoryIndex 2 to 6 are the positions of the five
        // Kick Start names in itemNames, and 7 and 8 come right after the seven shop items in the
        // list of nine loadout textures.
        Add<LoadoutScript>(New("Loadout"), Items().Concat(new object[] {
            "loadOutSlots", new[] { -1, -1, -1 }, "slotTextureIndex", new[] { -1, -1, -1 }, "slotRect", new Rect[3], "slotState", new bool[3],
            "loadoutTextures", Blanks("loadoutTextures", 9), "comboCategoryIndex", new List<int> { 2, 3, 4, 5, 6 },
            "arrowCategoryIndex", new List<int> { 7, 8 }, "playTexture", Blank("playTexture", 150, 100),
            "slotBoxBGRect", new Rect(80, 690, 600, 105) }).ToArray());
    }

    static void GameOver()
    {
        Add<GameOverScript>(New("GameOver"), "mainMenuRect", new Rect(340, 600, 250, 80), "restartRect", new Rect(690, 600, 250, 80),
            "scoreRect", new Rect(540, 300, 200, 60), "gemRect", new Rect(540, 420, 200, 60));
        // After a level, a StatsManager is already kept, so this copy destroys itself and the
        // screen reads the kept Score. When this scene is loaded first, this copy becomes the
        // instance, with Score 0.
        Add<StatsManager>(New("StatsManager"));
        Add<GemManager>(New("GemManager"));
    }

    /// <summary>The level; Survival and Meditation have no shrine.</summary>
    static void Level(bool shrine)
    {
        GameObject mainCamera = New("MainCamera", null, 0, 2, 20);
        Add<Camera>(mainCamera);
        Add<CameraFunctions>(mainCamera);

        GameObject dragon = New("Dragon");
        dragon.tag = "Enemy";
        Add<Collider>(dragon);
        // The dragon and platform are passed below as PowerupSpawner's Dragon and
        // PlatformManager's PlatformPrefab.
        Engine.MakePrefab(dragon);
        GameObject platform = New("Platform");
        Add<Collider>(platform);
        Add<Renderer>(platform);
        Engine.MakePrefab(platform);

        GameObject manager = New("GameManager");
        Add<GameManager>(manager);
        Add<GemManager>(manager);
        Add<InventoryManager>(manager);
        // The spawn point is at z 39.3, the depth of the player and the pickups.
        Add<PowerupSpawner>(manager, "Dragon", dragon, "dragonSpawnPoint", New("DragonSpawnPoint", null, 25, 3, 39.3f).transform,
            "additionalIncreaser", 0.1f);
        Add<PlatformManager>(manager, "PlatformPrefab", platform, "Platforms", new List<GameObject>(), "totalPlatforms", 7);
        Add<PauseScript>(manager);
        // On an object of its own: it is kept across loads, and the rest of this object is not.
        Add<StatsManager>(New("StatsManager"));

        GameObject player = New("Player", null, 0, -3, 39.3f);
        player.tag = "Player";
        Add<Collider>(player);
        Renderer body = Add<Renderer>(player);
        body.material.mainTexture = Blank("bodyTexture");
        Animation clips = Add<Animation>(New("Arjuna", player));
        // Each clip is registered under its own name, and the first, ideal, becomes the
        // Animation's default clip. Playing any other name logs an error and returns false.
        foreach (string clip in new[] { "ideal", "left ideal", "run", "dive", "dead", "180 turnaction 3" })
            clips.AddClip(new AnimationClip(clip), clip);
        Add<Player>(player, "playerRenderer", body, "Shoulder", New("Shoulder", player, 0, 1.5f, 0).transform,
            "HelperCursor", New("HelperCursor", player, 0, 1.5f, 1).transform);
        Add<PlayerProperties>(player, "playerEffect", Add<Renderer>(New("PlayerEffect", player)), "playerBody", player.transform);

        if (shrine)
        {
            GameObject shrineObject = New("Shrine", null, 0, -3, 42);
            Add<Collider>(shrineObject);
            Animation states = Add<Animation>(shrineObject);
            // The states are named 1 to 9; state 1, added first, becomes the default clip.
            for (int i = 1; i <= 9; i++)
                states.AddClip(new AnimationClip(i.ToString()), i.ToString());
            Renderer shield = Add<Renderer>(New("Shield", shrineObject));
            Renderer flash = Add<Renderer>(New("Flash", shrineObject));
            shield.enabled = flash.enabled = false;
            Add<Shrine>(shrineObject, "shield", shield, "flashRenderer", flash);
        }

        GameObject objective = New("Objective");
        // The inner Add runs first, so the GUITexture exists before Objective gets it as texture.
        // Its colour starts clear, so it shows nothing until changed.
        Add<Objective>(objective, "texture", Add<GUITexture>(objective, "pixelInset", new Rect(262, 600, 500, 100), "color", Color.clear));

        string[] pickups = { "WhitePowerup", "GreenPowerup", "BluePowerup", "RedPowerup" };
        for (int i = 0; i < pickups.Length; i++)
        {
            // x is i * 6 - 9, which places white, green, blue and red at -9, -3, 3 and 9, in the
            // order of InventoryManager's ids 1 to 4.
            GameObject pickup = New(pickups[i], null, i * 6 - 9, 0, 39.3f);
            Add<Rigidbody>(pickup);
            Add<Collider>(pickup);
            Add<Powerup>(pickup);
        }
    }
}
