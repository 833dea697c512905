using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>The menu's rewarded ads (level panel, shop), the ads toggle, the menu events and their panel, the chapter
/// end, the energy tutorial, button sounds and the menu's remaining components; and the intro's 3D set.</summary>
public static partial class Scenes
{
    /// <summary>The menu's premium power-ups manager: scrap boost and magnet ads pay through it.</summary>
    public static s_PremiumPowerUpsManager premiumPowerUps;

    static partial void MenuEventsAdsTutorials()
    {
        var canvas = menuCanvas;

        // Options: the interstitial ads toggle, kept in the save.
        var options = Host.Find("OptionsPanel");
        var adToggle = Build.Obj("AdsOption", options).Add<s_AdToggle>();
        adToggle.adToggle = Build.Toggle("AdsToggle", adToggle.gameObject, _ => adToggle.EnableAds());
        adToggle.adStatus = Build.Text("AdsStatus", adToggle.gameObject);

        // The level panel: an energy ad beside each play button, and a level-start ad that plays the level
        // without energy. The panel's pop-up clips refresh them (animation events).
        var selection = Host.Find("LevelSelection").GetComponent<s_LevelSelection>();
        var levelPanel = selection.levelCanvasScript;
        var panelAds = new[]
        {
            AdButton(levelPanel.energyButton, AdType.EnergyAd, true),
            AdButton(levelPanel.newEnergyButton, AdType.EnergyAd, true),
            AdButton(Build.Button("LevelStartAdButton", levelPanel.playButtonPanel, null), AdType.LevelStartAd, false),
            AdButton(Build.Button("NewLevelStartAdButton", levelPanel.newLevelCanvas, null), AdType.LevelStartAd, false),
        };
        foreach (var clip in levelPanel.GetComponents<MenuClip>())
            if (clip.parameter.EndsWith("PopUp"))
                foreach (var ad in panelAds) clip.events.AddListener(ad.CheckButtonStatus);

        // The shop: the daily gift chest, scrap boost, scrap magnet and energy ads (refreshed when the shop is
        // opened or closed); the premium power-ups they start show their time left in the top bar.
        var shop = Host.Find("ShopManager").GetComponent<s_ShopManager>();
        var shopPanel = shop.shopPanel;
        AdButton(Build.Button("DailyGiftAdButton", shopPanel, null), AdType.DailyGiftAd, true);
        AdButton(Build.Button("ScrapBoostAdButton", shopPanel, null), AdType.ScrapBoostAd, true);
        AdButton(Build.Button("ScrapMagnetAdButton", shopPanel, null), AdType.ScrapMagnetAd, true);
        var energyRefill = Build.Button("ShopEnergyAdButton", shopPanel, null);
        premiumPowerUps = PremiumPowerUps(Host.Find("TopBar"), 30);

        // Menu events: one panel shows one event at a time; closing it lets the next one open.
        var manager = Build.Obj("MenuEventManager", canvas).Add<s_MenuEventManager>();
        var eventPanel = manager.eventPanel = Build.Obj("EventPanel", canvas, null, false);
        manager.eventTitle = Build.Tmp("EventTitle", eventPanel);
        manager.infoText = Build.Tmp("EventInfo", eventPanel, "", false);
        manager.premiumAmount = Build.Tmp("EventPremium", eventPanel, "", false);
        manager.scrapAmount = Build.Tmp("EventScrap", eventPanel, "", false);
        manager.jetpackAmount = Build.Tmp("EventJetpacks", eventPanel, "", false);
        manager.orbitToolAmount = Build.Tmp("EventOrbitTools", eventPanel, "", false);
        manager.eventClosePanel = Build.Obj("EventClosePanel", canvas, null, false);
        Build.Button("EventCloseButton", manager.eventClosePanel, manager.ToggleEventPanels);

        var events = Build.Obj("MenuEvents", canvas);
        MenuEvent(events, 1, MenuEventType.InfoEvent, MenuEventTriggerType.NoTrigger, "Welcome, astronaut!", "Tap a planet to fly to it.");
        MenuEvent(events, 2, MenuEventType.RewardedEvent, MenuEventTriggerType.HighestLevelPassed, "Two levels passed!", null,
            e => { e.highestLevel = 2; e.premiumAmount = 5; });
        MenuEvent(events, 3, MenuEventType.RewardedEvent, MenuEventTriggerType.MedalsOwned, "Medal collector", null,
            e => { e.medalsOwned = 6; e.scrapAmount = 200; e.jetpackAmount = 1; e.orbitToolAmount = 1; });
        MenuEvent(events, 4, MenuEventType.ChapterEnd, MenuEventTriggerType.HighestLevelPassed, "Chapter one complete", null,
            e => e.highestLevel = LevelCount);
        events.Add<s_MenuEventIDCheck>(c => c.idList = new System.Collections.Generic.List<int> { 1, 2, 3, 4, EnergyTutorialID });

        // The chapter end the game controller shows, kept in its hierarchy (the copy that stays has it).
        foreach (s_GameController controller in Object.FindObjectsOfType(typeof(s_GameController)))
            if (controller.chapterOneEnd == null)
            {
                var end = controller.chapterOneEnd = Build.Obj("ChapterOneEnd", controller.gameObject, null, false);
                Build.Text("ChapterOneEndText", end, "Chapter one complete! New planets are on their way.");
                var closer = Build.Obj("ChapterEndClose", end).Add<s_UIAnimationController>(a => a.uiElement = end);
                closer.gameObject.Add<Button>().onClick.AddListener(closer.CloseUIElement);
            }

        // The energy tutorial: at zero energy it opens as a menu event, points at the shop, then at the energy ad.
        var tutorialEvent = Build.Obj("EnergyTutorialEvent", canvas).Add<s_TutorialEvent>(t =>
        {
            t.tutorialType = TutorialEventType.EnergyTutorial;
            t.tutorialTitle = "Out of energy";
            t.eventID = EnergyTutorialID;
        });
        tutorialEvent.infoText = Build.Tmp("EnergyTutorialInfo", tutorialEvent.gameObject, "Watch an ad in the shop for more energy.", false);
        var shopButton = Host.Find("ShopButton").GetComponent<Button>();
        var energyTutorial = Build.Obj("EnergyTutorial", canvas).Add<s_EnergyTutorial>(t =>
        {
            t.shopExclamationMark = Build.Obj("ShopExclamationMark", shopButton.gameObject, null, false);
            t.shopButtonAnimator = shopButton.gameObject.Add<Animator>();
            t.darkScreen = Build.Obj("EnergyTutorialDarkScreen", canvas, null, false);
        });
        shopButton.onClick.AddListener(energyTutorial.ShopButtonPressed);
        // The tutorial's step first, so the ad's save keeps its completion.
        energyRefill.onClick.AddListener(energyTutorial.EnergyRefillButtonPressed);
        AdButton(energyRefill, AdType.EnergyAd, true);

        // The shop button's label moves down while it is pressed.
        var label = new GameObject("ShopButtonLabel", typeof(RectTransform));
        label.transform.SetParent(shopButton.transform, false);
        label.Add<Text>(t => t.text = "Shop");
        shopButton.gameObject.Add<EventTrigger>();
        shopButton.gameObject.Add<s_ButtonMoveText>(m => m.text = label);
        Host.CoverScreen(shopButton.gameObject, 900, 1600, Host.ScreenWidth, 1760);

        // Sounds on the menu's buttons.
        foreach (var name in new[] { "ShopButton", "CloseShop", "BuyChest", "NewPlayButton", "PlayButton", "NewCloseButton",
                     "CloseButton", "BackButton", "EventCloseButton", "SkinMenuButton" })
            Sound(Host.Find(name)?.GetComponent<Button>());

        Build.Obj("SceneList").Add<s_ReadAllScenes>(r =>
        {
            r.sceneList = new System.Collections.Generic.List<string> { "MainMenu", "IntroScene" };
            for (int n = 1; n <= LevelCount; n++) r.sceneList.Add("Level" + n);
            r.nextLevel = "Level1";
            r.menuLevel = "MainMenu";
        });
        Build.Obj("Restart").Add<RestartScript>();
    }

    const int EnergyTutorialID = 100;

    static s_MenuEvent MenuEvent(GameObject parent, int id, MenuEventType type, MenuEventTriggerType trigger, string title,
        string info, System.Action<s_MenuEvent> set = null)
    {
        var e = Build.Obj("MenuEvent" + id, parent).Add<s_MenuEvent>(m =>
        {
            m.eventID = id;
            m.eventType = type;
            m.triggerType = trigger;
            m.eventTitle = title;
            set?.Invoke(m);
        });
        e.infoText = Build.Tmp("MenuEvent" + id + "Info", e.gameObject, info ?? "", false);
        return e;
    }

    /// <summary>A rewarded ad button: the ad's script on the button, its cooldown label, the press shows the ad.</summary>
    static s_AdButton AdButton(Button button, AdType type, bool cooldown)
    {
        var ad = button.gameObject.Add<s_AdButton>(a =>
        {
            a.adType = type;
            a.adButton = button;
            a.hasCooldown = cooldown;
            a.buttonAnim = button.gameObject.Add<Animator>();
        });
        ad.cooldownTimer = Build.Tmp(button.name + "Cooldown", button.gameObject);
        button.onClick.AddListener(ad.OnClick);
        Sound(button);
        return ad;
    }

    /// <summary>The premium power-ups (scrap boost, scrap magnet, scrap recovery) with their time-left labels.</summary>
    static s_PremiumPowerUpsManager PremiumPowerUps(GameObject parent, float minutes)
    {
        var m = Build.Obj("PremiumPowerUps", parent).Add<s_PremiumPowerUpsManager>(p => p.chargeDuration = minutes);
        m.doubleScrapObject = Build.Obj("ScrapBoostActive", m.gameObject, null, false);
        m.doubleScrapCooldownText = Build.Tmp("ScrapBoostTime", m.doubleScrapObject);
        m.scrapMagnetObject = Build.Obj("ScrapMagnetActive", m.gameObject, null, false);
        m.scrapMagnetCooldownText = Build.Tmp("ScrapMagnetTime", m.scrapMagnetObject);
        return m;
    }

    static void Sound(Button button)
    {
        if (button == null) return;
        var sound = button.gameObject.Add<s_ButtonSound>();
        button.onClick.AddListener(sound.PlayButtonSound);
    }

    /// <summary>The intro's 3D set: the camera turns with the gyroscope, a moon orbits the planet, dust is drawn to
    /// it and the astronaut ragdoll faces the camera.</summary>
    static partial void IntroSet(GameObject camera)
    {
        camera.Add<s_cameraRotate>(r => { r.rotateObject = camera; r.limitAmount = 1f; });
        var planet = Build.Obj("IntroPlanet");
        planet.transform.position = new Vector3(0, 0, 10);
        var moon = Build.Obj("IntroMoon").At(3, 0);
        moon.transform.position = new Vector3(3, 0, 10);
        moon.Add<Orbit>(o => o.cube = planet);
        var dust = Build.Obj("IntroDust", planet).Add<ParticleSystem>();
        dust.gameObject.Add<ParticleVelocity>(p => { p.particles = dust; p.particlesAttractor = planet.transform; });
        dust.gameObject.Add<s_ParticleSystemLogic>(p => p.ps = dust);
        var astronaut = Build.Obj("IntroAstronaut").At(0, -2);
        astronaut.Add<LookAtTarget>(l => l.target = camera.transform);
        var piece = Host.Asset("RagdollPiece");
        piece.Add<Rigidbody2D>();
        astronaut.Add<MoveRagdoll>(r => { r.t = astronaut.transform; r.g = piece; });
    }
}
