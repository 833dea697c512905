using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level N's base: the player on the start planet, planets zig-zagging up to the black hole, the boundary, the camera,
/// the touch controls, the level UI with its end panels and analytics. Levels differ only in where
/// the black hole sits.
/// </summary>
public static partial class Scenes
{
    /// <summary>The layer of the gravity fields, the one the jump preview looks at.</summary>
    public const int GravityLayer = 8;

    static partial void LevelBase(int n)
    {
        // Planets zig-zag upwards: the start (restores oxygen), a barren one (no oxygen), an oxygen one, the black hole.
        var start = LevelPlanet("StartPlanet", 0, 0, 1f, 3f, true);
        LevelPlanet("BarrenPlanet", 7, 3, 1f, 3f, false);
        LevelPlanet("OxygenPlanet", 0, 8, 1f, 3f, true);
        LevelBlackHole(7 + 0.2f * n, 12);
        LevelFrame(start, new Vector2(3.5f, 6), new Vector2(24, 28));
    }

    /// <summary>What a level holds around its planets: the boundary of that centre and size (the camera's is 4 smaller),
    /// the touch controls, the player on the start planet's core, the UI, the camera and the analytics.</summary>
    static void LevelFrame(GameObject start, Vector2 centre, Vector2 size)
    {
        // Both on the "Ignore Raycast" layer (2), so that lasers look through them.
        var boundary = Build.Obj("Boundary").At(centre.x, centre.y).Add<BoxCollider2D>(b => { b.size = size; b.isTrigger = true; });
        boundary.gameObject.Add<s_BoundaryReset>();
        boundary.gameObject.layer = 2;
        Build.Obj("CameraBoundaries", null, "CameraBoundaries").At(centre.x, centre.y)
            .Add<BoxCollider2D>(b => { b.size = size - new Vector2(4, 4); b.isTrigger = true; }).gameObject.layer = 2;

        Build.Obj("ControlManager").Add<s_PlayerControlManager>();
        LevelPlayer(start);
        LevelUI(player.GetComponent<s_CheckpointManager>());
        LevelCamera();
        // Each scene has its own analytics hub; the level's reports the timer's time and the cause of death.
        Build.Obj("AnalyticsManager").Add<s_AnalyticsManager>(a =>
        {
            a.levelTimer = gameUI.GetComponent<s_LevelTimer>();
            a.deathScript = player.GetComponent<s_PlayerDeath>();
        });
    }

    /// <summary>A planet: a solid core tagged "Ground" and a gravity field around it. Returns the core.</summary>
    static GameObject LevelPlanet(string name, float x, float y, float radius, float field, bool restoresOxygen) =>
        LevelPlanet<s_Planet_Basic>(name, x, y, radius, field, restoresOxygen);

    /// <summary>A planet whose core has the planet script T (what a touch does). The core carries a kinematic body,
    /// which the orbit tool's joint connects to (the planets stay on the default layer, which the tool hooks).</summary>
    static GameObject LevelPlanet<T>(string name, float x, float y, float radius, float field, bool restoresOxygen) where T : Component
    {
        var planet = Build.Obj(name).At(x, y);
        var core = Build.Obj(name + "Core", planet, "Ground");
        core.Add<SpriteRenderer>();
        core.Add<CircleCollider2D>(c => c.radius = radius);
        core.Add<Rigidbody2D>(b => b.isKinematic = true);
        core.Add<s_PlanetCoreCollide>();
        core.Add<T>();
        LevelGravity(planet, field, restoresOxygen);
        return core;
    }

    static s_PlanetGravity LevelGravity(GameObject planet, float radius, bool restoresOxygen)
    {
        var field = Build.Obj(planet.name + "Gravity", planet, "GravityArea");
        field.layer = GravityLayer;
        field.Add<CircleCollider2D>(c => { c.radius = radius; c.isTrigger = true; });
        return field.Add<s_PlanetGravity>(g => g.canRestoreOxygen = restoresOxygen);
    }

    static GameObject LevelBlackHole(float x, float y)
    {
        var hole = Build.Obj("BlackHole").At(x, y);
        var gravity = LevelGravity(hole, 3.5f, false);
        var core = Build.Obj("BlackHoleCore", hole, "BlackHole");
        core.Add<SpriteRenderer>();
        core.Add<CircleCollider2D>(c => c.radius = 0.6f);
        core.Add<s_PlanetCoreCollide>();
        core.Add<s_Planet_BlackHole>(b => b.gravityScript = gravity);
        return hole;
    }

    /// <summary>The player standing on top of the start planet's core, as its child.</summary>
    static void LevelPlayer(GameObject startCore)
    {
        var go = player = Build.Obj("Player", startCore, "Player");
        go.transform.localPosition = new Vector3(0, 1.45f, 0);
        go.Add<Rigidbody2D>();
        go.Add<CircleCollider2D>(c => c.radius = 0.5f);

        var renderer = Build.Obj("PlayerRenderer", go);
        renderer.Add<SpriteRenderer>();
        renderer.Add<Animator>();
        renderer.Add<s_PlayerAnimation>();
        // The skin's body; s_PlayerSkin swaps it for the equipped skin.
        var body = Build.Obj("Body", renderer);
        renderer.Add<s_PlayerSkin>(s => s.equippedSkin = body);
        var particles = Build.Obj("PlayerParticleEffects", go).Add<s_PlayerParticleEffects>();
        foreach (var f in typeof(s_PlayerParticleEffects).GetFields())
            if (f.FieldType == typeof(ParticleSystem)) f.SetValue(particles, Build.Obj(f.Name, particles.gameObject).Add<ParticleSystem>());
        var line = Build.Obj("JumpLineRenderer", go).Add<LineRenderer>();
        var trail = Build.Obj("TrailRenderer", go).Add<TrailRenderer>(t => t.time = 0.5f);
        trail.gameObject.Add<s_PlayerTrailRenderer>(t => t.trailRend = trail);
        var bubble = Build.Obj("OxygenBubble", go);
        bubble.Add<SpriteRenderer>();
        var powerUps = Build.Obj("PowerUps", go);

        // The state comes first: the scripts after it read its instance in their Start.
        go.Add<s_PlayerState>();
        go.Add<s_PlayerGameObjectParts>(p =>
        {
            p.PlayerParent = go.transform;
            p.PlayerRenderer = renderer.transform;
            p.PlayerParticleEffects = particles.transform;
            p.PlayerJumpLineRenderer = line.transform;
            p.playerTrailRenderer = trail.transform;
            p.playerOxygenBubble = bubble.transform;
            p.playerPowerUpsParent = powerUps.transform;
        });
        var physics = go.Add<s_PlayerPhysicsAndCollisions>();
        var ball = Host.Asset("TrajectoryBall");
        ball.Add<SpriteRenderer>();
        ball.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        var trajectory = line.gameObject.Add<s_PlayerTrajectory>(t =>
        {
            t.lineRenderer = line;
            t.objectToThrow = go.transform;
            t.testBall = ball;
            t.gravityLayer = 1 << GravityLayer;
        });
        go.Add<s_PlayerAction_Jump>(j =>
        {
            j.jumpPowerMultiplier = 5f;
            j.maxJumpPower = 9f;
            // No jumping into the planet: the drag's local y (away from the surface) is at least zero.
            j.minX = -10; j.maxX = 10; j.minY = 0; j.maxY = 10;
            j.trajectoryScript = trajectory;
        });
        go.Add<s_PlayerActions>();
        go.Add<s_PlayerDeath>();
        go.Add<s_PlayerVictory>();
        // -1, so that standing on the start planet already gives the first checkpoint.
        go.Add<s_CheckpointManager>(c => c.jumpCount = -1);
        var oxygen = go.Add<s_OxygenMeter>(o =>
        {
            o.physColScript = physics;
            o.maxOxygenAmount = 30f;
            o.lowOxygenAmount = 10f;
        });
        physics.oxygenScript = oxygen;
    }

    static void LevelCamera()
    {
        var cam = Build.Obj("LevelCamera", null, "MainCamera");
        cam.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, -10);
        cam.Add<Camera>(c => { c.orthographic = true; c.orthographicSize = 20f; });
        var follow = cam.Add<s_CameraFollow>(f => f.target = player);
        cam.Add<s_PinchZoom>();
        cam.Add<s_StartCameraZoom>(z => { z.startSize = 20f; z.normalSize = 7f; });
        cam.Add<s_RotateCamera>();
        cam.Add<s_PanCamera>(p => { p.cameraFollowScript = follow; p.startFollowAfterPan = true; });
    }

    /// <summary>The HUD (time, tasks, oxygen) and the panels shown when the level is passed or failed.</summary>
    static void LevelUI(s_CheckpointManager checkpoint)
    {
        var canvas = levelCanvas = Build.Obj("GameCanvas");
        canvas.Add<Canvas>();
        var ui = gameUI = Build.Obj("GameUI", canvas, "GameUI");
        var controller = ui.Add<s_GameUIController>();
        var timer = ui.Add<s_LevelTimer>(t => { t.isLevelTimer = true; t.timeText = Build.Tmp("TimeText", ui, "0:00:00"); });
        var deathTexts = ui.Add<s_DeathTexts>(d =>
        {
            d.BoundaryText = "You drifted off into deep space.";
            d.BurnText = "You got burned.";
            d.OxygenText = "You ran out of oxygen.";
            d.ProjectileText = "You were shot down.";
            d.DefaultText = "You died.";
        });

        var tasks = Build.Obj("Tasks", ui);
        controller.taskTexts = new TextMeshProUGUI[3];
        controller.taskCompletionEffects = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            controller.taskTexts[i] = Build.Tmp("Task" + i, tasks);
            controller.taskCompletionEffects[i] = Build.Obj("TaskEffect" + i, tasks, null, false);
        }
        controller.raycastBlocker = Build.Obj("RaycastBlocker", ui, null, false);

        var slider = Build.Obj("OxygenSlider", ui, "OxygenSlider");
        slider.Add<s_OxygenSliderScript>(s =>
        {
            s.oxygenSlider = slider.Add<Slider>();
            s.canvasGroup = slider.Add<CanvasGroup>(g => g.alpha = 0);
            s.enableSpeed = 5f;
            s.disableSpeed = 5f;
        });

        var passed = controller.levelPassedPanel = Build.Obj("LevelPassedPanel", ui, null, false);
        Build.Tmp("PassedTitle", passed, "Level passed!");
        ui.Add<s_LevelStats>(s =>
        {
            s.levelTimer = timer;
            s.bestTimeText = Build.Tmp("LevelTime", passed);
            s.bestJumpCountText = Build.Tmp("LevelJumps", passed);
            s.timeNewBest = Build.Tmp("TimeNewBest", passed, "New best time!", false).gameObject;
            s.jumpNewBest = Build.Tmp("JumpNewBest", passed, "New best jump count!", false).gameObject;
        });
        EndButton("RetryButton", passed, "Retry").onClick.AddListener(controller.RetryLevel);
        EndButton("MapButton", passed, "Map").onClick.AddListener(controller.LoadMainMenu);

        var failed = controller.levelFailedPanel = Build.Obj("LevelFailedPanel", ui, null, false);
        controller.deathText = Build.Tmp("DeathText", failed);
        controller.deathTexts = deathTexts;
        // Continue hides the panel and puts the player back at the last checkpoint.
        var resume = EndButton("ContinueButton", failed, "Continue");
        resume.onClick.AddListener(() => failed.SetActive(false));
        resume.onClick.AddListener(checkpoint.LoadCheckpoint);
        EndButton("RetryButton", failed, "Retry").onClick.AddListener(controller.RetryLevel);
        EndButton("MapButton", failed, "Map").onClick.AddListener(controller.LoadMainMenu);
    }

    static Button EndButton(string name, GameObject panel, string label)
    {
        var b = Build.Button(name, panel, null);
        Build.Tmp(name + "Label", b.gameObject, label);
        return b;
    }
}
