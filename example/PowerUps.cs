using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The level's power-ups: the player's jetpack, orbit tool and empty power-up with the action that fires the equipped
/// one on a tap, the power-up menu in the HUD that equips them (restoring the saved choice), the premium scrap magnet
/// on the player, and the planet the orbit tool hooks; the jetpack's tutorial in level 2 and the orbit tool's in
/// level 3 unlock them when passed (their power-ups have infinite charges there).
/// The other power-up parts are elsewhere: charges are bought with scrap through the shop's chest (MenuShop), the
/// level's premium double scrap is with its scrap (LevelScrapAndTasks), and the premium power-ups' manager that the
/// ads start sits in the menu's top bar and the level's HUD (the ads part).
/// </summary>
public static partial class Scenes
{
    public const int JetpackTutorialLevel = 2, OrbitToolTutorialLevel = 3;
    /// <summary>Where each tutorial's trigger area waits: on the way of a jump straight up from the start planet.</summary>
    public static readonly Vector2 PupTutorialArea = new Vector2(0, 4.2f);

    static partial void LevelPowerUps(int n)
    {
        var parts = player.GetComponent<s_PlayerGameObjectParts>();
        PupPlayer(parts, n);
        PupMenu("PowerUp", Build.Obj("PowerUpGUI", gameUI), false);

        // The premium scrap magnet on the player (the level's double scrap is with its scrap): its trigger pulls scrap
        // in. It has its own kinematic body, so that its trigger reports to itself and not to the player, and it is
        // on the "Ignore Raycast" layer (2), so that taps and rays look through it.
        var magnet = Build.Obj("ScrapMagnet", parts.playerPowerUpsParent.gameObject);
        magnet.layer = 2;
        magnet.Add<Rigidbody2D>(b => b.isKinematic = true);
        magnet.Add<s_PremiumPowerUp_ScrapMagnet>(m =>
        {
            m.magnetCollider = magnet.Add<CircleCollider2D>(c => { c.radius = 3f; c.isTrigger = true; });
            m.magnetRenderer = magnet.Add<SpriteRenderer>();
            m.magnetStrength = 0.15f;
        });
    }

    /// <summary>The power-ups under the player's power-ups parent; the player's tap fires the equipped one.</summary>
    static void PupPlayer(s_PlayerGameObjectParts parts, int n)
    {
        var parent = parts.playerPowerUpsParent.gameObject;
        var pups = parent.Add<s_PlayerAction_PowerUps>();
        var effects = parts.PlayerParticleEffects.GetComponent<s_PlayerParticleEffects>();
        var jetpack = Build.Obj("Jetpack", parent).Add<s_PowerUp_Jetpack>(j =>
        {
            j.coolDownInSeconds = 1.5f;
            j.power = 300f;
            j.particles = effects.JetpackBurst;
            j.infiniteCharges = n == JetpackTutorialLevel;
        });
        var orbit = Build.Obj("OrbitTool", parent).Add<s_PowerUp_OrbitTool>(o =>
        {
            o.coolDownInSeconds = 1.5f;
            o.playerRigidbody = player.GetComponent<Rigidbody2D>();
            o.hookJoint = player.Add<SpringJoint2D>();
            o.ropeObjectLineRenderer = Build.Obj("OrbitRope", parent).Add<LineRenderer>();
            o.hookableLayers = 1 << 0;
            o.minOrbitSpeed = 4f;
            o.ps = Build.Obj("OrbitParticles", parent).Add<ParticleSystem>();
            o.infiniteCharges = n == OrbitToolTutorialLevel;
        });
        var empty = Build.Obj("EmptyPowerUp", parent).Add<s_PowerUp_Empty>();
        pups.emptyPowerUp = pups.chosenPowerUp = empty.gameObject;
        pups.jetpackPowerUp = jetpack.gameObject;
        pups.gHookPowerUp = orbit.gameObject;
        player.GetComponent<s_PlayerActions>().pupScript = pups;
    }

    /// <summary>A power-up menu: a button (bottom right) opens the panel with the jetpack and orbit tool toggles, their
    /// charges and cooldown fills. The tutorial's own menu (isTutorial) shows infinite charges.</summary>
    static s_PowerUpMenu PupMenu(string prefix, GameObject root, bool isTutorial)
    {
        var menu = root.Add<s_PowerUpMenu>(m => m.isTutorial = isTutorial);
        var panel = menu.powerUpMenu = Build.Obj(prefix + "Menu", root, null, false);
        Host.CoverScreen(panel, 680, 200, Host.ScreenWidth, 700);
        menu.powerUpToggle = PupToggle(prefix + "Button", root, on => { menu.TogglePowerUpMenu(); panel.SetActive(on); });
        Host.CoverScreen(menu.powerUpToggle.gameObject, 880, 0, Host.ScreenWidth, 200);
        string tutorial = isTutorial ? "Tutorial" : "";
        menu.jetpackToggle = PupToggle(tutorial + "JetpackToggle", panel, _ => menu.JetpackTogglePressed());
        menu.orbitToolToggle = PupToggle(tutorial + "OrbitToolToggle", panel, _ => menu.OrbitToolTogglePressed());
        menu.jetpackAmountText = Build.Tmp(prefix + "JetpackAmount", menu.jetpackToggle.gameObject);
        menu.orbitToolAmountText = Build.Tmp(prefix + "OrbitToolAmount", menu.orbitToolToggle.gameObject);
        menu.jetpackCooldownImage = Build.Obj(prefix + "JetpackCooldown", menu.jetpackToggle.gameObject, null, false).Add<Image>();
        menu.orbitToolCooldownImage = Build.Obj(prefix + "OrbitToolCooldown", menu.orbitToolToggle.gameObject, null, false).Add<Image>();
        return menu;
    }

    /// <summary>A toggle that starts off (set before its listener, so building it calls nothing).</summary>
    static Toggle PupToggle(string name, GameObject parent, UnityEngine.Events.UnityAction<bool> onChanged)
    {
        var t = Build.Obj(name, parent).Add<Toggle>(x => x.isOn = false);
        t.onValueChanged.AddListener(onChanged);
        return t;
    }

    /// <summary>The tutorials come after the HUD's zoom button (the ads part), which they hide while they run.</summary>
    static partial void LevelPowerUpTutorials(int n)
    {
        if (n != JetpackTutorialLevel && n != OrbitToolTutorialLevel) return;
        bool jetpack = n == JetpackTutorialLevel;
        string name = jetpack ? "JetpackTutorial" : "OrbitToolTutorial";
        var gui = Host.Find("PowerUpGUI");
        // The HUD's zoom button is the ads part's; a level without one gets a plain one.
        var zoom = Host.Find("ZoomButton") ?? Build.Obj("ZoomButton", gameUI);

        var ui = Build.Obj(name + "UI", levelCanvas, null, false);
        var dark = Build.Obj(name + "DarkScreen", ui);
        dark.Add<Image>(i => i.color = new Color(0, 0, 0, 0.6f));
        var info = Build.Obj(name + "Info", ui);
        Build.Text(name + "InfoText", info, jetpack
            ? "You found a jetpack! Choose it among the power-ups, then jump to the marker."
            : "You found an orbit tool! Choose it among the power-ups, then jump to the marker.");
        var transparent = Build.Obj(name + "TransparentScreen", ui, null, false);
        Host.CoverScreen(transparent, 0, 0, Host.ScreenWidth, Host.ScreenHeight);
        // The target area covers the screen: the tap on it continues, and the same tap reaches the power-up.
        var target = Build.Obj(name + "TargetArea", ui, null, false);
        Host.CoverScreen(target, 0, 0, Host.ScreenWidth, Host.ScreenHeight);
        var targetText = Build.Text(name + "TargetText", target, jetpack
            ? "Tap where you want to fly!" : "Tap a planet to hook it!");
        var click = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
        target.Add<EventTrigger>().triggers.Add(click);
        var marker = Build.Obj(name + "JumpTarget", null, null, false).At(PupTutorialArea.x, PupTutorialArea.y);
        marker.Add<SpriteRenderer>();

        var tutorialMenu = PupMenu("TutorialPowerUp", Build.Obj("TutorialPowerUpGUI", ui), true);
        var area = Build.Obj(name).At(PupTutorialArea.x, PupTutorialArea.y);
        area.layer = 2;
        if (jetpack)
        {
            var t = area.Add<s_TutorialJetpack>(j =>
            {
                j.col = area.Add<CircleCollider2D>(c => { c.radius = 0.6f; c.isTrigger = true; });
                j.targetArea = target; j.darkScreen = dark; j.tutorialObjects = info; j.jumpTarget = marker;
                j.transparentScreen = transparent; j.tutorialUI = ui;
                j.guiPowerUpMenu = gui.transform.Find("PowerUpMenu").gameObject;
                j.guiPowerUpButton = gui.transform.Find("PowerUpButton").gameObject;
                j.guiZoomButton = zoom;
                j.tutorialPowerUpMenu = tutorialMenu.powerUpMenu;
                j.powerUpToggle = tutorialMenu.powerUpToggle;
                j.jetpackToggle = tutorialMenu.jetpackToggle;
                j.orbitToolToggle = tutorialMenu.orbitToolToggle;
            });
            click.callback.AddListener(_ => t.ContinueTutorial());
            t.jetpackToggle.onValueChanged.AddListener(_ => t.PowerUpSelected());
        }
        else
        {
            var disable = Build.Obj("DisableOrbitToolButton", target, null, false);
            Build.Text("DisableOrbitToolText", disable, "Let go");
            var t = area.Add<s_TutorialOrbitTool>(o =>
            {
                o.firstCollider = area.Add<BoxCollider2D>(c => { c.size = new Vector2(1.2f, 1.2f); c.isTrigger = true; });
                // The second area is where the hooked flight leads: further up.
                o.secondCollider = area.Add<PolygonCollider2D>(c =>
                {
                    c.points = new[] { new Vector2(-0.6f, 1.2f), new Vector2(0.6f, 1.2f), new Vector2(0.6f, 2f), new Vector2(-0.6f, 2f) };
                    c.isTrigger = true;
                });
                o.targetArea = target; o.disableOTButton = disable; o.darkScreen = dark; o.tutorialObjects = info;
                o.jumpTarget = marker; o.transparentScreen = transparent; o.tutorialUI = ui;
                o.guiPowerUpMenu = gui.transform.Find("PowerUpMenu").gameObject;
                o.guiPowerUpButton = gui.transform.Find("PowerUpButton").gameObject;
                o.guiZoomButton = zoom;
                o.tutorialPowerUpMenu = tutorialMenu.powerUpMenu;
                o.powerUpToggle = tutorialMenu.powerUpToggle;
                o.jetpackToggle = tutorialMenu.jetpackToggle;
                o.orbitToolToggle = tutorialMenu.orbitToolToggle;
                o.targetAreaText = targetText;
            });
            click.callback.AddListener(_ => t.ContinueTutorial());
            t.orbitToolToggle.onValueChanged.AddListener(_ => t.PowerUpSelected());
        }
    }
}
