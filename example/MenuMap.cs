using System.Collections;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>The menu's level map: camera, chapter of level planets, menu player, level panel, energy.</summary>
public static partial class Scenes
{
    /// <summary>The menu's currency counters; the shop part wires its views to it.</summary>
    public static s_ShopController shopController;

    /// <summary>Map layer of the level planets (what s_LevelSelection's planetLayerMask hits).</summary>
    public const int PlanetLayer = 8;

    /// <summary>The planets' places on the map, whose area is the map camera's pan limits. Levels 1 to 3 zigzag
    /// up the middle; the hazard levels' planets follow at the sides.</summary>
    static readonly Vector2[] planetPlaces = { new Vector2(-0.8f, -2f), new Vector2(0.8f, 0.5f), new Vector2(-0.8f, 3f),
        new Vector2(2f, 2.5f), new Vector2(-2f, 0.6f), new Vector2(2f, -1.4f), new Vector2(-2f, -3.4f) };

    /// <summary>The scene of map level n: "LevelN", then the hazard levels.</summary>
    static string LevelScene(int n) => n <= LevelCount ? "Level" + n : "Hazards" + (n - LevelCount);

    static partial void MenuMap()
    {
        var camera = Build.Obj("MainCamera", null, "MainCamera").Add<Camera>(c => { c.orthographic = true; c.orthographicSize = 5f; });
        camera.transform.position = new Vector3(0, 0, -10);
        var pan = camera.gameObject.Add<s_PanCamera>(p =>
        {
            p.menuPanLimitMinX = planetPlaces.Min(v => v.x);
            p.menuPanLimitMaxX = planetPlaces.Max(v => v.x);
            p.menuPanLimitMinY = planetPlaces.Min(v => v.y);
            p.menuPanLimitMaxY = planetPlaces.Max(v => v.y);
        });

        var player = Scenes.player = Build.Obj("MenuPlayer", null, "Player");
        var playerAnimator = player.Add<Animator>();
        var menuAnimation = player.Add<s_PlayerMenuAnimation>();
        player.Add<MenuClip>(c => { c.parameter = "suckStart"; c.length = 0.5f; c.events.AddListener(menuAnimation.SuckFinished); });
        pan.player = player.transform;

        // UI: the map's game UI under the menu canvas.
        var gameUI = Scenes.gameUI = Build.Obj("GameUI", menuCanvas, "GameUI");
        var transScreen = Build.Obj("TransparentScreen", gameUI, null, false);
        Host.CoverScreen(transScreen, 0, 0, Host.ScreenWidth, Host.ScreenHeight);
        var loading = Build.Obj("MenuLoadingScreen", gameUI);
        Host.CoverScreen(loading, 0, 0, Host.ScreenWidth, Host.ScreenHeight);

        var topBar = Build.Obj("TopBar", gameUI);
        Host.CoverScreen(topBar, 0, 1780, Host.ScreenWidth, Host.ScreenHeight);
        var shop = shopController = Build.Obj("ShopController", topBar).Add<s_ShopController>();
        shop.scrapText = Build.Tmp("ScrapText", shop.gameObject);
        shop.premiumText = Build.Tmp("PremiumText", shop.gameObject);
        var energy = Build.Obj("EnergyManager", topBar).Add<s_EnergyManager>(e =>
        {
            e.shopController = shop;
            e.energyRegenTime = 10;
            e.levelEnergyCost = 5;
            e.energyRegenAmount = 5;
            e.maxEnergyCap = 25;
            e.adEnergyGain = 10;
        });
        energy.energyCounter = Build.Tmp("EnergyCounter", energy.gameObject);
        energy.regenCooldownText = Build.Tmp("EnergyTimer", energy.gameObject);
        gameUI.Add<s_LevelMenuGameUI>(g => { g.shopController = shop; g.loadingScreen = loading; });

        var selection = Build.Obj("LevelSelection").Add<s_LevelSelection>(s =>
        {
            s.playerTransform = player.transform;
            s.planetLayerMask = 1 << PlanetLayer;
            s.timeToWaitBeforeMovingToNewPlanet = 0.2f;
            s.gameUI = gameUI;
            s.transScreen = transScreen;
            s.loadingScreen = Host.Asset("LevelLoadingScreen");
            s.shopScreen = Build.Obj("ShopScreen", menuCanvas, null, false);
            s.gatchaScreen = Build.Obj("GatchaScreen", menuCanvas, null, false);
        });
        selection.gameObject.Add<s_MenuControlActions>(m => m.panScript = pan);
        Build.Obj("PlayerControlManager").Add<s_PlayerControlManager>();

        var canvas = LevelPanel(selection, energy);
        selection.levelScreen = canvas.gameObject;
        selection.levelCanvasScript = canvas;
        selection.levelScreenPlayButton = canvas.playButtonPanel;

        // The chapter: level planets 1..3 (the third is bought with scrap) and the hazard levels' planets, each
        // drawing its line to the next.
        var chapter = Build.Obj("ChapterOne", null, "Chapter").Add<s_Chapter>();
        var planets = new s_MenuLevelPlanet[planetPlaces.Length];
        for (int n = 1; n <= planets.Length; n++)
            planets[n - 1] = Planet(chapter.gameObject, n);
        for (int n = 1; n < planets.Length; n++)
            planets[n - 1].nextPlanet = planets[n].transform;
        planets[planets.Length - 1].drawLine = false;
        chapter.FindChildren();
        selection.selectedChapter = selection.chapterOne = chapter.transform;

        var tutorial = Build.Obj("NextLevelTutorial", gameUI).Add<s_NextLevelTutorial>();
        tutorial.tutorialObject = Build.Obj("NextLevelHint", tutorial.gameObject, null, false);

        Build.Obj("LevelSongManager").Add<s_LevelSongManager>(m =>
        {
            m.menuSong = Build.Clip("MenuSong");
            m.levelSongs = new[] { Build.Clip("LevelSong") };
            m.levelSongStartInLvl = new[] { 1 };
        });
    }

    static s_MenuLevelPlanet Planet(GameObject chapter, int n)
    {
        var go = Build.Obj("Level " + n, chapter, "LevelMenuPlanet").At(planetPlaces[n - 1].x, planetPlaces[n - 1].y);
        go.layer = PlanetLayer;
        go.Add<LineRenderer>();
        var collider = go.Add<CircleCollider2D>(c => c.radius = 0.8f);
        var planet = go.Add<s_MenuLevelPlanet>(p =>
        {
            p.level = new LevelIndex { value = n, levelName = LevelScene(n) };
            p.levelName = LevelScene(n);
            p.levelNumber = n;
            p.levelCollider = collider;
            p.animator = go.Add<Animator>();
            p.pulseParticles = Build.Obj("PulseParticles", go).Add<ParticleSystem>();
            p.levelNumberText = Build.Obj("LevelNumber", go).Add<TextMesh>();
            p.gravityFieldObject = Build.Obj("GravityField", go);
            p.newStarObject = Build.Obj("NewStar", go);
            p.lineRendererMaterial = new Material { name = "PathLine" };
        });
        planet.levelPanel = Build.Obj("PlanetPanel", go, null, false);
        planet.medals = new Image[3];
        for (int i = 0; i < 3; i++)
            planet.medals[i] = Build.Obj("Medal" + (i + 1), planet.levelPanel).Add<Image>();
        planet.levelPlayButton = Build.Button("PlanetPlayButton", planet.levelPanel, planet.PlayButtonPressed, false).gameObject;
        if (n == LevelCount)
        {
            planet.unlockWithScrap = true;
            planet.unlockScrapAmount = 100;
            planet.unlockCanvas = Build.Obj("UnlockCanvas", go, null, false);
            Build.Button("UnlockButton", planet.unlockCanvas, planet.UnlockWithScrap);
            Build.Tmp("UnlockCost", planet.unlockCanvas, planet.unlockScrapAmount.ToString());
        }
        return planet;
    }

    /// <summary>The level panel: name, tasks and bests of the chosen level, its play buttons and the premium skip.
    /// It pops up over the map's lower part and closes with its pop-down animation.</summary>
    static s_LevelCanvasScript LevelPanel(s_LevelSelection selection, s_EnergyManager energy)
    {
        var go = Build.Obj("LevelCanvas", gameUI, null, false);
        Host.CoverScreen(go, 0, 0, Host.ScreenWidth, 760);
        go.Add<Animator>();
        var canvas = go.Add<s_LevelCanvasScript>(c => { c.levelSelectionScript = selection; c.energyManager = energy; });
        foreach (var popUp in new[] { "NewLevelPopUp", "OldLevelPopUp" })
            go.Add<MenuClip>(c => { c.parameter = popUp; c.length = 0.3f; c.events.AddListener(canvas.EnableButtons); });
        foreach (var popDown in new[] { "NewLevelPopDown", "OldLevelPopDown" })
            go.Add<MenuClip>(c => { c.parameter = popDown; c.length = 0.3f; c.deactivatesObject = true; c.events.AddListener(canvas.CloseLevelCanvas); });

        canvas.levelName = Build.Tmp("LevelName", go, "", false);
        canvas.taskPanel = Build.Obj("TaskPanel", go);
        canvas.taskDescriptions = new TextMeshProUGUI[3];
        for (int i = 0; i < 3; i++)
            canvas.taskDescriptions[i] = Build.Tmp("Task" + (i + 1), canvas.taskPanel);

        canvas.newLevelCanvas = Build.Obj("NewLevelCanvas", go, null, false);
        canvas.newPlayButton = PlayButton("NewPlayButton", canvas.newLevelCanvas, canvas, energy);
        canvas.newEnergyButton = Build.Button("NewEnergyButton", canvas.newLevelCanvas, null);
        canvas.newOutOfEnergyCanvas = Build.Obj("NewOutOfEnergy", canvas.newLevelCanvas, null, false);
        canvas.newClosePanelButton = Build.Button("NewCloseButton", canvas.newLevelCanvas, canvas.LevelCanvasCloseAnimation);

        canvas.additionalTasks = Build.Obj("AdditionalTasks", go, null, false);
        canvas.statsPanel = Build.Obj("StatsPanel", canvas.additionalTasks);
        canvas.bestTimeText = Build.Tmp("BestTime", canvas.statsPanel);
        canvas.bestJumpCountText = Build.Tmp("BestJumps", canvas.statsPanel);
        canvas.backPanel = Build.Obj("BackPanel", canvas.additionalTasks);
        canvas.backButton = Build.Button("BackButton", canvas.backPanel, canvas.LevelOldCloseAnimation);
        canvas.playButtonPanel = Build.Obj("PlayButtonPanel", canvas.additionalTasks);
        canvas.playButton = PlayButton("PlayButton", canvas.playButtonPanel, canvas, energy);
        canvas.energyButton = Build.Button("EnergyButton", canvas.playButtonPanel, null);
        canvas.OutOfEnergyCanvas = Build.Obj("OutOfEnergy", canvas.playButtonPanel, null, false);
        canvas.closePanelButton = Build.Button("CloseButton", canvas.playButtonPanel, canvas.LevelOldCloseAnimation);
        canvas.levelCanvas = go;

        var skip = canvas.levelSkipScript = Build.Obj("LevelSkip", canvas.additionalTasks).Add<s_PremiumLevelSkip>(s => s.skipCost = 1);
        skip.skipButton = Build.Button("SkipLevelButton", skip.gameObject, skip.UnlockNextLevel);
        skip.premiumText = Build.Tmp("SkipCost", skip.gameObject);
        return canvas;
    }

    /// <summary>A play button: spends the level's energy, then loads the level.</summary>
    static Button PlayButton(string name, GameObject parent, s_LevelCanvasScript canvas, s_EnergyManager energy)
    {
        var button = Build.Button(name, parent, energy.UseEnergy);
        button.onClick.AddListener(canvas.LoadLevel);
        button.gameObject.Add<Animator>();
        return button;
    }
}

/// <summary>Stand-in for one animation clip of a blank animator (the art): when a script sets the clip's
/// parameter (a trigger, or a bool turned on) the clip plays for its length and then calls its animation
/// events, in real time as UI animators run; a clip without a parameter is the pop-up that plays whenever its
/// object is shown. A clip that keyframes its object off deactivates it, which resets the animator as Unity does.</summary>
public class MenuClip : MonoBehaviour
{
    public string parameter;
    public float length;
    public bool deactivatesObject;
    public UnityEvent events = new UnityEvent();
    bool armed = true;

    void OnEnable()
    {
        if (parameter == null) StartCoroutine(Play(null));
    }

    void Update()
    {
        if (parameter == null) return;
        Animator animator = GetComponent<Animator>();
        if (animator.GetTrigger(parameter))
        {
            animator.ResetTrigger(parameter);
            StartCoroutine(Play(animator));
        }
        else if (!animator.GetBool(parameter))
            armed = true;
        else if (armed)
        {
            armed = false;
            StartCoroutine(Play(animator));
        }
    }

    void OnDisable()
    {
        armed = true;
    }

    IEnumerator Play(Animator animator)
    {
        yield return new WaitForSecondsRealtime(length);
        events.Invoke();
        if (deactivatesObject)
        {
            animator.Rebind();
            gameObject.SetActive(false);
        }
    }
}
