using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>The level's ads (double scrap on the passed panel, scrap recovery on the failed one), its premium power-ups
/// in the HUD, the zoom button and the quit button; the jump tutorial in level 1 and the zoom tutorial.</summary>
public static partial class Scenes
{
    /// <summary>The tutorials' event IDs in the save, and the zoom tutorial's level: the first hazard level, whose black
    /// hole is far up (levels 2 and 3 hold the power-up tutorials, which hide the zoom button).</summary>
    public const int JumpTutorialID = 102, ZoomTutorialID = 101, ZoomTutorialLevel = LevelCount + 1;

    static partial void LevelAdsTutorials(int n)
    {
        var ui = gameUI;
        var panels = ui.GetComponent<s_GameUIController>();
        // One ad button on each end panel; the type changers (on the UI, which hears every state change) make it
        // double the scrap on a pass and recover it on a failure.
        var passedAd = AdButton(Build.Button("DoubleScrapAdButton", panels.levelPassedPanel, null), AdType.DoubleScrapAd, false);
        var failedAd = AdButton(Build.Button("ScrapRecoverAdButton", panels.levelFailedPanel, null), AdType.ScrapRecoverAd, false);
        ui.Add<s_AdButtonTypeChanger>(c => c.adButtonScript = passedAd);
        ui.Add<s_AdButtonTypeChanger>(c => c.adButtonScript = failedAd);
        PremiumPowerUps(ui, 30);

        // Quitting to the map reports the quit.
        var quit = Build.Button("QuitButton", ui, Host.Find("AnalyticsManager").GetComponent<s_AnalyticsManager>().LevelQuit);
        quit.onClick.AddListener(panels.LoadMainMenu);
        Sound(quit);

        // The zoom button: held, it shows the whole level; released, the zoom springs back.
        var camera = Host.Find("LevelCamera");
        var zoom = Build.Obj("ZoomButton", ui);
        zoom.Add<Image>();
        var down = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
        down.callback.AddListener(_ => camera.GetComponent<s_PinchZoom>().ZoomToFull());
        zoom.Add<EventTrigger>().triggers.Add(down);
        zoom.Add<PointerListener>();
        Host.CoverScreen(zoom, 0, 1600, 180, 1780);

        if (n == 1) JumpTutorial(camera.GetComponent<Camera>());
        if (n == ZoomTutorialLevel) ZoomTutorial(zoom);
    }

    /// <summary>The first level's tutorial: the camera pans from the player to the jump boost and back, the first
    /// jumps are capped until the boost is taken, and passing the level completes it.</summary>
    static void JumpTutorial(Camera camera)
    {
        // The tutorial takes the start over from the start zoom, so the camera starts at the play size (the start
        // zoom, when it runs, begins at its own start size).
        camera.orthographicSize = camera.GetComponent<s_StartCameraZoom>().normalSize;
        Build.Obj("JumpTutorialEvent").Add<s_TutorialEvent>(t =>
        {
            t.tutorialType = TutorialEventType.JumpTutorial;
            t.tutorialTitle = "Jumping";
            t.eventID = JumpTutorialID;
        });

        var canvas = Build.Obj("JumpTutorialCanvas", levelCanvas, null, false);
        var script = canvas.Add<s_TutorialScript>();
        script.darkScreen = Build.Obj("JumpTutorialDarkScreen", canvas, null, false);
        script.tutorialPanel = Build.Obj("JumpTutorialPanel", canvas, null, false);
        script.tutorialAnimator = script.tutorialPanel.Add<Animator>();
        Build.Tmp("JumpTutorialText", script.tutorialPanel, "Drag back from the player and let go to jump!");
        Build.Button("JumpTutorialOk", script.tutorialPanel, script.CloseTutorial);
        script.gotBoostPanel = Build.Obj("JumpBoostPanel", canvas, null, false);
        Build.Tmp("JumpBoostText", script.gotBoostPanel, "Jump boost! Your jumps are stronger now.");
        Build.Button("JumpBoostOk", script.gotBoostPanel, script.CloseTutorial);
        script.showTutButton = Build.Button("ShowJumpExample", canvas, script.ShowExample).gameObject;

        var tutorial = Build.Obj("JumpTutorial").Add<s_JumpTutorial>(j =>
        {
            j.zoomToBoost = true;
            j.startCameraDistance = j.defaultCameraDistance = -10;
            j.startZoomSpeed = j.secondZoomSpeed = 20;
            j.startDelay = 0.3f;
            j.delayAtBoost = 0.4f;
            j.tutorialCanvas = canvas;
            j.tutScript = script;
        });
        // On the way from the start planet to the barren one.
        var boost = tutorial.jumpBoost = Build.Obj("JumpBoost", tutorial.gameObject, null, false).At(2.25f, 2.9f);
        boost.Add<CircleCollider2D>(c => { c.radius = 0.6f; c.isTrigger = true; });
        boost.Add<s_ChildTrigger>();
        // A ring where the player stands, clear of the planet's core, so only a landing crosses it.
        var landed = tutorial.didLandOnPlanetCheck = Build.Obj("SecondPlanetCheck", null, null, false).At(7, 3);
        landed.Add<EdgeCollider2D>(c =>
        {
            c.points = new Vector2[25];
            for (int i = 0; i <= 24; i++) c.points[i] = Quaternion.Euler(0, 0, i * 15) * new Vector3(1.45f, 0, 0);
            c.isTrigger = true;
        });
        landed.Add<s_DidLandOnPlanet>();
    }

    /// <summary>The zoom tutorial: the game stops, the tutorial's zoom button stands in for the real one through its
    /// phases (the whole level, the player), then the real button is back and time runs again.</summary>
    static void ZoomTutorial(GameObject zoomButton)
    {
        var ev = Build.Obj("ZoomTutorialEvent").Add<s_TutorialEvent>(t =>
        {
            t.tutorialType = TutorialEventType.ZoomTutorial;
            t.tutorialTitle = "Zoom";
            t.eventID = ZoomTutorialID;
        });
        ev.infoText = Build.Tmp("ZoomTutorialEventInfo", ev.gameObject, "Hold the zoom button to see the whole level.", false);

        var ui = Build.Obj("ZoomTutorialUI", levelCanvas, null, false);
        var dark = Build.Obj("ZoomTutorialDarkScreen", ui, null, false);
        dark.Add<Image>(i => i.color = new Color(0, 0, 0, 0.6f));
        var info = Build.Text("ZoomTutorialInfo", ui, "", false);
        var button = Build.Button("TutorialZoomButton", ui, null);
        Build.Obj("ZoomTutorial", levelCanvas).Add<s_TutorialZoomButton>(z =>
        {
            z.tutorialUI = ui;
            z.darkScreen = dark;
            z.guiZoomButton = zoomButton;
            z.tutorialZoomButton = button.gameObject;
            z.zoomButtonInfoText = info;
            button.onClick.AddListener(z.ContinueTutorial);
        });
        Sound(button);
    }
}
