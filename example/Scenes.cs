/*
 * Registers each scene's name and build index with Host, together with a builder delegate, and
 * builds a scene by calling its parts in a fixed order. The menu at index 0 first creates the
 * persistent managers, then its canvas, options, cheats and welcome window, and then the menu
 * parts. Each level scene runs five level parts one after another. The static GameObject fields
 * are how parts share objects: one part stores an object while building and a later part of the
 * same build attaches to it, so the call order inside Menu and Level matters.
 */
using UnityEngine;

/// <summary>The build's scenes: the menu at build index 0, level N at build index N, and "IntroScene".</summary>
public static partial class Scenes
{
    /// <summary>
    /// Kept far above the level indices, which run from 1 to LevelCount (now 1 to 3), so the
    /// intro's build index cannot coincide with a level's while LevelCount stays below 90.
    /// </summary>
    public const int IntroIndex = 90;
    /// <summary>The chapter's levels on the map: level N is the scene at build index N.</summary>
    public const int LevelCount = 3;

    /// <summary>Objects that one part of a scene builds and another part wires to (set while building).</summary>
    public static GameObject menuCanvas, levelCanvas, gameUI, player;

    public static void Register()
    {
        Host.RegisterScene("MainMenu", 0, Menu);
        for (int n = 1; n <= LevelCount; n++)
        {
            // The copy is needed because a for loop shares one variable across all its iterations;
            // capturing n directly would make every lambda see its value after the loop, 4, so all
            // three level scenes would build level 4.
            int level = n;
            Host.RegisterScene("Level" + n, n, () => Level(level));
        }
        // A partial method with no body anywhere is a call that does nothing, so the intro is
        // still registered last either way.
        RegisterMoreScenes();
        Host.RegisterScene("IntroScene", IntroIndex, Intro);
    }

    // Each part of the scenes is built in its own file.
    static partial void RegisterMoreScenes();
    static partial void MenuMap();
    static partial void MenuShop();
    static partial void MenuPowerUps();
    static partial void MenuAchievements();
    static partial void MenuEventsAdsTutorials();
    static partial void LevelBase(int n);
    static partial void LevelScrapAndTasks(int n);
    static partial void LevelPowerUps(int n);
    static partial void LevelAdsTutorials(int n);
    static partial void LevelPowerUpTutorials(int n);
    static partial void IntroSet(GameObject camera);

    /// <summary>A level scene; the persistent managers come from the menu, as the game is always started there.</summary>
    static void Level(int n)
    {
        LevelBase(n);
        LevelScrapAndTasks(n);
        // LevelPowerUps reads player and gameUI, so the part that assigns them has to run before
        // it.
        LevelPowerUps(n);
        LevelAdsTutorials(n);
        // Runs last: it looks up the HUD object named PowerUpGUI, which LevelPowerUps creates, and
        // it returns at once for any level other than 2 and 3.
        LevelPowerUpTutorials(n);
    }

    /// <summary>The persistent managers the first scene holds; each keeps one copy across scene loads.</summary>
    static void Managers()
    {
        var controller = Build.Obj("GameController", null, "GameController").Add<s_GameController>();
        controller.loadingScreen = Build.Obj("LoadingScreen", controller.gameObject, null, false);
        controller.skinMenu = SkinMenu(controller.gameObject);
        Build.Obj("AnalyticsManager").Add<s_AnalyticsManager>();
        Build.Obj("AdManager").Add<s_AdManager>(a =>
        {
            a.usingUnityAds = a.usingChartboostAds = true;
            a.doubleScrapZoneId = "doubleScrapVideo";
            a.scrapResetZoneId = "levelScrapResetVideo";
            a.scrapRecoverZoneId = "scrapRecoverVideo";
            a.dailyGiftZoneId = "dailyGiftAdVideo";
            a.levelStartZoneId = "levelStartVideo";
            a.scrapBoostZoneId = "scrapBoostVideo";
            a.scrapMagnetZoneId = "scrapMagnetVideo";
            // 1440 minutes is 24 hours between daily gifts; the chained assignment on the next
            // line gives the recover, boost and magnet ads 30 minutes each.
            a.dailyGiftCooldownInMinutes = 1440;
            a.scrapRecoverCooldownInMinutes = a.scrapBoostCooldownInMinutes = a.scrapMagnetCooldownInMinutes = 30;
        });
        var sound = Build.Obj("SoundManager", null, "AudioManager").Add<s_SoundScript>();
        sound.sourceSFX = Build.Obj("SFX", sound.gameObject).Add<AudioSource>();
        sound.sourceMusic = Build.Obj("Music", sound.gameObject).Add<AudioSource>();
        // Fills each public AudioClip field of the sound script with Build.Clip of the field's own
        // name, so a new clip field needs no line here.
        foreach (var f in typeof(s_SoundScript).GetFields())
            if (f.FieldType == typeof(AudioClip)) f.SetValue(sound, Build.Clip(f.Name));
        Build.Obj("AntiCheat").Add<s_AntiCheatInit>();
        AchiManager();
    }

    static void Menu()
    {
        // Only the menu calls Managers, so the persistent managers exist once the game has started
        // in the menu.
        Managers();
        var canvas = menuCanvas = Build.Obj("MenuCanvas");
        var intro = Build.Obj("IntroManager").Add<s_IntroManager>();
        intro.loadingScreen = Build.Obj("IntroLoadingScreen", canvas, null, false);

        var options = Build.Obj("OptionsPanel", canvas).Add<s_OptionsPanel>();
        options.soundToggle = Build.Toggle("SoundToggle", options.gameObject, options.MuteSound);
        options.musicToggle = Build.Toggle("MusicToggle", options.gameObject, options.MuteMusic);

        var cheats = Build.Obj("Cheats", canvas).Add<s_Cheats>();
        Build.Button("CheatButton", canvas, cheats.OpenSesame);
        cheats.debugWindow = Build.Obj("DebugWindow", canvas, null, false);
        cheats.cheatToggle = Build.Obj("CheatToggle", cheats.debugWindow).Add<UnityEngine.UI.Toggle>();
        // Each debug toggle also gets a Button, and the Button's click, not the Toggle's value
        // change, calls the cheat method.
        cheats.cheatToggle.gameObject.Add<UnityEngine.UI.Button>().onClick.AddListener(cheats.ToggleCheats);
        cheats.debugToggle = Build.Obj("DebugToggle", cheats.debugWindow).Add<UnityEngine.UI.Toggle>();
        cheats.debugToggle.gameObject.Add<UnityEngine.UI.Button>().onClick.AddListener(cheats.ToggleDebugMode);
        Build.Button("MoneyCheat", cheats.debugWindow, cheats.LoadsaMoney);
        Build.Button("UniverseCheat", cheats.debugWindow, cheats.MasterOfTheUniverse);
        Build.Button("ResetSaveData", cheats.debugWindow, cheats.ResetSaveData);
        Build.Button("CloseDebugWindow", cheats.debugWindow, () => cheats.debugWindow.SetActive(false));

        var beta = Build.Obj("BetaWelcome").Add<s_BetaWelcomeScreen>();
        beta.betaWelcome = Build.Obj("BetaWelcomeWindow", canvas, null, false);
        Build.Button("BetaWelcomeOk", beta.betaWelcome, beta.OnClick);

        MenuMap();
        MenuShop();
        MenuPowerUps();
        MenuAchievements();
        MenuEventsAdsTutorials();
    }

    /// <summary>The intro's cutscene ends by loading the menu again.</summary>
    static void Intro()
    {
        var camera = Build.Obj("IntroCamera", null, "MainCamera");
        camera.Add<Camera>();
        IntroSet(camera);
        // The scene name "MainMenu" must match the name given to build index 0 in Register.
        Build.Obj("IntroEnd").Add<s_LoadLevel>(l => l.levelToLoad = "MainMenu");
    }
}
