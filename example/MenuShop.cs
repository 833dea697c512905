/*
 * Builds the menu's shop under the menu canvas, and the skin menu that the persistent game
 * controller hosts. MenuShop reads the static shopController, which MenuMap sets, so MenuMap has
 * to run first for the shop to get its currency counters. The chest is wired to the shop panel and
 * to the gift window it opens into. The rarity weights feed both the rate panel and the skin
 * gacha. At the end, the map's level selection is pointed at the shop panel and the gift panel.
 * SkinMenu first registers the skin and equipment prefabs under Resources paths, so its own
 * Resources.Load calls find them, then builds a hidden root with its own cameras.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The menu's shop: the chest and its gift window, the gacha rates, the shop tutorial and the character
/// shop; and the skin menu (skins carousel, skin gacha, equipment menu) that the game controller opens.</summary>
public static partial class Scenes
{
    static partial void MenuShop()
    {
        var canvas = menuCanvas;
        // The shop manager shares the map's currency counters, so the shop, the chest and the
        // character shop all work on the same counts.
        var shop = Build.Obj("ShopManager", canvas).Add<s_ShopManager>();
        shop.shopController = shopController;

        // The shop panel opens and closes with its animation.
        var panel = shop.shopPanel = Build.Obj("ShopPanel", canvas, null, false);
        FullScreen(panel);
        // The panel's Animator is added here because the chest fetches this same Animator below as
        // its shopAnimator.
        panel.Add<Animator>();
        shop.shopAnimation = panel.Add<s_UIAnimationController>(a => { a.openTrigger = "Open"; a.closeTrigger = "Close"; });
        // ShopButton goes on the canvas rather than on the panel, so it can be reached while the
        // panel is closed. CloseShop lives inside the panel.
        Build.Button("ShopButton", canvas, shop.OpenShop);
        Build.Button("CloseShop", panel, shop.CloseShop);

        // The gift window every chest shows its gift in (found by the tag ChestCanvas).
        var window = Build.Obj("GiftWindow", canvas, "ChestCanvas");
        // The chest animation fetches this Animator as its giftAnimator, so it has to be added
        // before that lookup.
        window.Add<Animator>();
        var giftRef = window.Add<s_GiftGachaReferences>();
        var animCont = window.Add<s_GatchaAnimationController>();
        // The chest camera, the chest and the gift panel all start hidden under the window.
        giftRef.chestCamera = Build.Obj("ChestCamera", window, null, false);
        giftRef.chestCamera.Add<Camera>(c => c.orthographic = true);
        giftRef.chestPrefab = Build.Obj("GiftChest", window, null, false);
        giftRef.giftPanel = Build.Obj("GiftPanel", window, null, false);
        FullScreen(giftRef.giftPanel);
        // Each gift kind gets a text and an icon, side by side on the gift panel.
        giftRef.premiumGift = Build.Tmp("PremiumGift", giftRef.giftPanel);
        giftRef.premiumIcon = Build.Obj("PremiumIcon", giftRef.giftPanel);
        giftRef.scrapGift = Build.Tmp("ScrapGift", giftRef.giftPanel);
        giftRef.scrapIcon = Build.Obj("ScrapIcon", giftRef.giftPanel);
        giftRef.jetpackGift = Build.Tmp("JetpackGift", giftRef.giftPanel);
        giftRef.jetpackIcon = Build.Obj("JetpackIcon", giftRef.giftPanel);
        giftRef.otGift = Build.Tmp("OrbitToolGift", giftRef.giftPanel);
        giftRef.otIcon = Build.Obj("OrbitToolIcon", giftRef.giftPanel);

        // The gift's animation: the chest opens (its animation events: sound, particles, ShowGift) when tapped.
        var giftChest = giftRef.chestPrefab;
        // The gacha animation goes on the chest object itself, and its two particle systems are
        // children of the chest.
        var gatchaAnim = giftChest.Add<s_GatchaAnimation>(g =>
        {
            g.isChestGacha = true;
            g.giftAnimator = window.GetComponent<Animator>();
            g.gachaAnimCont = animCont;
            g.gatchaSound = Build.Clip("gatchaSound");
            g.chestClose = Build.Clip("chestClose");
            g.teleportParticle = Build.Obj("TeleportParticle", giftChest).Add<ParticleSystem>();
            g.spawnerParticle = Build.Obj("SpawnerParticle", giftChest).Add<ParticleSystem>();
        });
        // Both AudioSources sit on the same object, where GetComponent would find only one, so
        // each is stored by reference in its own field.
        gatchaAnim.gatchaIdleAudioSource = giftChest.Add<AudioSource>();
        gatchaAnim.gatchaAudioSource = giftChest.Add<AudioSource>();
        // Tapping the chest runs the opening calls. Hiding the chest is added last, after the
        // calls that play its opening.
        var openGift = giftChest.Add<Button>().onClick;
        openGift.AddListener(gatchaAnim.Emit);
        openGift.AddListener(gatchaAnim.PlayGatchaSound);
        openGift.AddListener(gatchaAnim.ShowGift);
        openGift.AddListener(gatchaAnim.StartGiftDissapear);
        openGift.AddListener(() => giftChest.SetActive(false));

        // The chest: bought with scrap; the gift's tiers (small 59%, medium 35%, large about 6%).
        // The chest stays enabled while the shop is closed, so it hears its gift come back.
        var chest = Build.Obj("ShopChest", canvas).Add<s_ChestRewards>(c =>
        {
            c.chestID = "ShopChest";
            // Each Min/Max pair bounds one tier's reward. For example, the medium tier's bounds
            // are 3 and 5 premium, 200 and 400 scrap.
            c.smallPremiumMin = 1; c.smallPremiumMax = 2; c.smallScrapMin = 50; c.smallScrapMax = 150;
            c.smallPupChargesMin = 0; c.smallPupChargesMax = 1;
            c.mediumPremiumMin = 3; c.mediumPremiumMax = 5; c.mediumScrapMin = 200; c.mediumScrapMax = 400;
            c.mediumPupChargesMin = 1; c.mediumPupChargesMax = 3;
            c.largePremiumMin = 10; c.largePremiumMax = 20; c.largeScrapMin = 500; c.largeScrapMax = 1000;
            c.largePupChargesMin = 4; c.largePupChargesMax = 6;
            c.shopManager = shop;
            c.shopPanel = panel;
            c.giftWindow = window;
            c.shopAnimator = panel.GetComponent<Animator>();
            // The price fields range from 400 to the 600 cap in steps of 100, which leaves three
            // possible prices: 400, 500 and 600. The current price starts equal to the default.
            c.defaultChestPrice = 400;
            c.chestPrice = 400;
            c.chestPriceIncrese = 100;
            c.maxChestPrice = 600;
            c.chestPriceResetTimeInHours = 24;
        });
        chest.chestBuyButton = Build.Button("BuyChest", panel, chest.BuyChest);
        // The price text is a child of the buy button, so it is shown and hidden with it.
        chest.chestPriceText = Build.Tmp("ChestPrice", chest.chestBuyButton.gameObject);
        // Closing the gift panel goes through the chest, not through the window.
        Build.Button("CloseGift", giftRef.giftPanel, chest.CloseChestWindow);

        // The gacha rates: each rarity's weights, and the panel that shows their shares.
        var rarities = Build.Obj("ItemRarities", panel);
        // Makes one child of ItemRarities per rarity, named by its enum value, holding its normal
        // and premium weights.
        ItemRarityScript Rarity(ItemRarity r, int normal, int premium) => Build.Obj(r.ToString(), rarities)
            .Add<ItemRarityScript>(s => { s.itemRarity = r; s.normalFindChance = normal; s.premiumFindChance = premium; });
        // The normal weights 100, 50, 25 and 5 sum to 180. The premium weights 60, 40, 30 and 10
        // sum to 140. Taking a share as weight over total, Common is about 55.6% normally and
        // about 42.9% with premium, and UltraRare is about 2.8% and 7.1%.
        var common = Rarity(ItemRarity.Common, 100, 60);
        var uncommon = Rarity(ItemRarity.Uncommon, 50, 40);
        var rare = Rarity(ItemRarity.Rare, 25, 30);
        var ultraRare = Rarity(ItemRarity.UltraRare, 5, 10);
        // The skin gacha draws its rarity with them: the persistent skin menu's gacha (the first one built) takes
        // this scene's copy each time the menu loads.
        Host.Find("Gatcha").GetComponent<s_GatchaFunctionality>().randomItemRarity =
            rarities.Add<s_RandomItemRarity>(r => r.itemRarities = new[] { common, uncommon, rare, ultraRare });

        // The rate panel starts hidden and holds the same four rarity objects that were handed to
        // the skin gacha.
        var rates = Build.Obj("GachaRatePanel", panel, null, false).Add<s_GachaRateDetails>(d =>
        {
            d.commonRarity = common; d.uncommonRarity = uncommon; d.rareRarity = rare; d.ultraRareRarity = ultraRare;
        });
        rates.scrapRateCommon = Build.Tmp("ScrapRateCommon", rates.gameObject);
        rates.scrapRateUncommon = Build.Tmp("ScrapRateUncommon", rates.gameObject);
        rates.scrapRateRare = Build.Tmp("ScrapRateRare", rates.gameObject);
        rates.scrapRateUltraRare = Build.Tmp("ScrapRateUltraRare", rates.gameObject);
        rates.premiumRateCommon = Build.Tmp("PremiumRateCommon", rates.gameObject);
        rates.premiumRateUncommon = Build.Tmp("PremiumRateUncommon", rates.gameObject);
        rates.premiumRateRare = Build.Tmp("PremiumRateRare", rates.gameObject);
        rates.premiumRateUltraRare = Build.Tmp("PremiumRateUltraRare", rates.gameObject);
        // Closing goes through the panel's own toggle, while opening goes through a separate
        // controller outside the panel.
        Build.Button("CloseGachaRates", rates.gameObject, rates.ToggleRateInfoPanel);
        var ratesOpener = Build.Obj("GachaRatesButton", panel).Add<s_UIAnimationController>(a => a.uiElement = rates.gameObject);
        // The Button is added after the controller, so its OpenUIElement can be bound to the
        // click.
        ratesOpener.gameObject.Add<Button>().onClick.AddListener(ratesOpener.OpenUIElement);

        // The character shop's panel (its scripts only hold the references).
        var characterShop = Build.Obj("CharacterShop", panel).Add<s_CharacterShop>(c =>
        {
            // The character shop reads the counters back from the shop manager, the same object
            // the static shopController holds.
            c.shopController = shop.shopController;
            // This cost has to match the "1000" text given to skinCostText below. Changing one
            // means changing the other.
            c.skinCost = 1000;
        });
        characterShop.playerMenu = Build.Obj("CharacterMenuPlayer", characterShop.gameObject).Add<s_PlayerCharacterSkin>();
        characterShop.playerShop = Build.Obj("CharacterShopPlayer", characterShop.gameObject).Add<s_PlayerCharacterSkin>();
        characterShop.randomBuyButton = Build.Button("RandomSkinBuy", characterShop.gameObject, null);
        characterShop.scrapText = Build.Text("CharacterShopScrap", characterShop.gameObject);
        characterShop.skinCostText = Build.Text("CharacterSkinCost", characterShop.gameObject, "1000");
        // Eight skin buttons, CharacterSkin0 to CharacterSkin7, are built with no listener.
        characterShop.characterSkins = Enumerable.Range(0, 8)
            .Select(i => Build.Button("CharacterSkin" + i, characterShop.gameObject, null)).ToArray();

        // The shop tutorial: at its level it pays its scrap, points at the shop and completes on the first buy.
        var tutorial = Build.Obj("ShopTutorial", canvas).Add<s_ShopTutorial>(t => t.scrapReward = 400);
        // Two dark screens are made: this one on the canvas for the tutorial's own panels, and
        // shopDarkScreen inside the shop panel for the steps shown while the shop is open.
        tutorial.darkScreen = Build.Obj("TutorialDarkScreen", canvas, null, false);
        FullScreen(tutorial.darkScreen);
        tutorial.firstPanel = Build.Obj("ShopTutorialPanel1", canvas, null, false);
        Build.Text("ShopTutorialText1", tutorial.firstPanel, "Here is some scrap to spend in the shop!");
        tutorial.scrapCounter = Build.Text("TutorialScrapCounter", tutorial.firstPanel);
        Build.Button("ShopTutorialOk1", tutorial.firstPanel, tutorial.FirstOkButtonPressed);
        tutorial.secondPanel = Build.Obj("ShopTutorialPanel2", canvas, null, false);
        Build.Text("ShopTutorialText2", tutorial.secondPanel, "Open the shop.");
        // The tutorial's shop button, built hidden, both tells the tutorial and opens the real
        // shop, separately from ShopButton.
        var tutorialShop = Build.Button("TutorialShopButton", canvas, tutorial.ShopButtonPressed, false);
        tutorialShop.onClick.AddListener(shop.OpenShop);
        tutorial.shopButton = tutorialShop.gameObject;
        tutorial.shopDarkScreen = Build.Obj("ShopDarkScreen", panel, null, false);
        tutorial.shopUITutorialObjects = Build.Obj("ShopTutorialObjects", panel, null, false);
        Build.Text("ShopTutorialText3", tutorial.shopUITutorialObjects, "Buy the chest.");
        // The tutorial's buy button calls the real BuyChest first, then reports the buy to the
        // tutorial.
        var tutorialBuy = Build.Button("TutorialBuyChest", tutorial.shopUITutorialObjects, chest.BuyChest);
        tutorialBuy.onClick.AddListener(tutorial.BuyButtonPressed);
        tutorial.thirdPanel = Build.Obj("ShopTutorialPanel3", canvas, null, false);
        Build.Text("ShopTutorialText4", tutorial.thirdPanel, "Well done! Open your gift.");
        Build.Button("ShopTutorialOk2", tutorial.thirdPanel, tutorial.SecondOkButtonPressed);

        // The map's skin button opens the game controller's skin menu.
        var levelSelection = (s_LevelSelection)Object.FindObjectsOfType(typeof(s_LevelSelection)).FirstOrDefault();
        // Only the first s_LevelSelection found is wired. Without one, the shop and gift panel are
        // not assigned and no skin menu button is built.
        if (levelSelection != null)
        {
            // These replace the ShopScreen and GatchaScreen objects that MenuMap assigned to the
            // level selection.
            levelSelection.shopScreen = panel;
            levelSelection.gatchaScreen = giftRef.giftPanel;
            Build.Button("SkinMenuButton", canvas, levelSelection.OpenSkinMenu);
        }
    }

    /// <summary>A panel over the whole screen: taps on it are left to the UI.</summary>
    static void FullScreen(GameObject panel) => Host.CoverScreen(panel, 0, 0, Host.ScreenWidth, Host.ScreenHeight);

    /// <summary>The skin menu: a child of the persistent game controller that OpenSkinMenu shows, with its own
    /// camera away from the map; the skins carousel, the preview player, the skin gacha and the equipment menu.</summary>
    static GameObject SkinMenu(GameObject controller)
    {
        // Registering comes first because this method loads the base helmet, body and legs from
        // those Resources paths.
        RegisterSkinPrefabs();
        // The root is built hidden at x 100, so its camera sits at (100, 0, -10), far from the
        // map's planets, which span x from -2 to 2.
        var root = Build.Obj("SkinMenu", controller, null, false).At(100, 0);
        var camera = Build.Obj("SkinMenuCamera", root, "MainCamera");
        camera.transform.localPosition = new Vector3(0, 0, -10);
        camera.Add<Camera>(c => c.orthographic = true);

        var preview = Build.Obj("SkinPreview", root);
        preview.transform.localPosition = new Vector3(0, -2, 0);
        preview.Add<Animator>();
        var skinScript = preview.Add<s_PlayerSkin>();
        skinScript.equippedSkin = Build.Obj("Body", preview);

        // The skins start before the carousel that reads them (the project's script order): built first.
        var skins = new GameObject[Skins.Length];
        // Each skin is built at the scene root, then moved under the carousel once it exists.
        for (int i = 0; i < Skins.Length; i++)
        {
            var (name, title, rarity) = Skins[i];
            var skin = Build.Obj(name).Add<s_SkinDescription>(d =>
            {
                d.skinName = title;
                d.skinDescription = title + ", a " + rarity + " spacesuit.";
                d.skinRarity = rarity;
                d.menuSkin = true;
                // Only skin_baseRed starts available. A description reads, for example, "Gold
                // Suit, a UltraRare spacesuit.", since the enum prints UltraRare as written.
                d.alwaysAvailable = d.available = name == "skin_baseRed";
            });
            skin.gameObject.Add<SpriteRenderer>(r => r.sprite = new Sprite { name = name });
            skins[i] = skin.gameObject;
        }
        var carousel = Build.Obj("SkinCarousel", root).Add<s_SkinSelectionMenu>();
        // Passing false to SetParent keeps each skin's local position, rather than its world
        // position.
        foreach (var skin in skins) skin.transform.SetParent(carousel.transform, false);

        // The skin menu's UI gets its own Canvas, separate from the menu canvas.
        var ui = Build.Obj("SkinMenuCanvas", root).Add<Canvas>();
        FullScreen(ui.gameObject);
        carousel.skinScript = skinScript;
        carousel.skinmenuUICanvas = ui;
        carousel.mainCamera = camera;
        carousel.skinNameText = Build.Tmp("SkinName", ui.gameObject);
        carousel.skinDescriptionText = Build.Tmp("SkinDescription", ui.gameObject);
        Build.Button("PreviousSkin", ui.gameObject, carousel.DecreaseSkinIndex);
        Build.Button("NextSkin", ui.gameObject, carousel.IncreaseSkinIndex);
        carousel.equipSkinButton = Build.Button("EquipSkin", ui.gameObject, carousel.EquipSkinButtonPressed);
        carousel.gatchaButton = Build.Button("GatchaButton", ui.gameObject, carousel.MoveToGatcha);
        carousel.gatchaButton.gameObject.Add<Animator>();
        carousel.gatchaText = Build.Tmp("GatchaText", carousel.gatchaButton.gameObject, "Skin gacha");
        Build.Button("SkinMenuBack", ui.gameObject, carousel.BackToMenuButton);
        carousel.loadingScreen = Build.Obj("SkinMenuLoadingScreen", ui.gameObject, null, false);

        // The skin gacha: its machine (Q draws, as its key hook says; the shop's rarities are wired in by MenuShop)
        // and its canvas.
        var gatcha = carousel.gatchaObject = Build.Obj("Gatcha", root, null, false);
        // The gacha sits at local y 20, which is (100, 20) in world terms. It is kept apart from
        // the skin preview, and its own camera is placed at local z -10.
        gatcha.transform.localPosition = new Vector3(0, 20, 0);
        var gatchaCamera = Build.Obj("GatchaCamera", gatcha, "MainCamera");
        gatchaCamera.transform.localPosition = new Vector3(0, 0, -10);
        gatchaCamera.Add<Camera>(c => c.orthographic = true);
        var functionality = gatcha.Add<s_GatchaFunctionality>(g =>
        {
            g.skinSelectionMenu = carousel;
            g.skinSpawnPoint = Build.Obj("SkinSpawnPoint", gatcha).transform;
        });
        gatcha.Add<Animator>();
        // The key hook gets the same gacha script as the carousel.
        gatcha.Add<s_keyPressed>(k => k.gatchaScript = functionality);
        carousel.gatchaScript = functionality;
        // The gacha canvas is a sibling of the gacha under the root, not its child.
        carousel.gatchaCanvas = Build.Obj("GatchaCanvas", root, null, false);
        FullScreen(carousel.gatchaCanvas);
        Build.Button("GatchaBack", carousel.gatchaCanvas, carousel.BackFromGatcha);

        // The equipment menu: a preview player built from helmet, body and legs, and one button per part.
        var equipmentPanel = Build.Obj("EquipmentPanel", root, null, false);
        // One UI animation controller both opens the equipment panel, from the skin UI, and closes
        // it, from inside the panel.
        FullScreen(equipmentPanel);
        var equipmentOpener = Build.Obj("EquipmentButton", ui.gameObject).Add<s_UIAnimationController>(a => a.uiElement = equipmentPanel);
        equipmentOpener.gameObject.Add<Button>().onClick.AddListener(equipmentOpener.OpenUIElement);
        Build.Button("CloseEquipment", equipmentPanel, equipmentOpener.CloseUIElement);

        var player = Build.Obj("EquipmentPlayer", equipmentPanel);
        player.Add<s_PlayerCharacterSkin>();
        // The asset names here match those registered in RegisterSkinPrefabs under the same
        // SkinData paths.
        var parts = player.Add<s_PlayerCharacterSkinPrefabs>(p =>
        {
            p.equippedHead = (GameObject)Resources.Load(SkinData.helmetPath + "helmet_base");
            p.equippedBody = (GameObject)Resources.Load(SkinData.bodyPath + "body_base");
            p.equippedLegs = (GameObject)Resources.Load(SkinData.legsPath + "legs_base");
        });
        // Each bone is a child of the equipment player with an empty SpriteRenderer.
        Transform Bone(string name)
        {
            var bone = Build.Obj(name, player);
            bone.Add<SpriteRenderer>();
            return bone.transform;
        }
        parts.head = Bone("Head");
        parts.body = Bone("Body");
        parts.LShoulder = Bone("LShoulder");
        parts.LArm = Bone("LArm");
        parts.RShoulder = Bone("RShoulder");
        parts.RArm = Bone("RArm");
        parts.antennaBottom = Bone("AntennaBottom");
        parts.antennaTop = Bone("AntennaTop");
        parts.backPack = Bone("Backpack");
        parts.LLeg = Bone("LLeg");
        parts.RLeg = Bone("RLeg");

        // This asset, with its Image, its Button and its ItemName text, is the equipment menu's
        // base item.
        var baseImage = Host.Asset("EquipmentItem");
        baseImage.Add<Image>();
        baseImage.Add<Button>();
        Build.Text("ItemName", baseImage);
        Build.Obj("EquipmentMenu", equipmentPanel).Add<s_EquipmentMenu>(m =>
        {
            m.baseImage = baseImage;
            // The helmet, body and legs panels are children of the equipment panel.
            m.helmetPanel = Build.Obj("HelmetPanel", equipmentPanel);
            m.bodyPanel = Build.Obj("BodyPanel", equipmentPanel);
            m.legsPanel = Build.Obj("LegsPanel", equipmentPanel);
        });
        return root;
    }

    /// <summary>The skins s_PlayerSkin loads (Resources' PlayerSkins/), the carousel shows and the gacha draws.</summary>
    static readonly (string name, string title, ItemRarity rarity)[] Skins =
    {
        ("skin_baseRed", "Spacesuit", ItemRarity.Common),
        ("skin_blue", "Blue Suit", ItemRarity.Uncommon),
        ("skin_green", "Green Suit", ItemRarity.Rare),
        ("skin_gold", "Gold Suit", ItemRarity.UltraRare),
    };

    /// <summary>Blank placeholder prefabs for Resources' PlayerSkins/ (whole skins) and its helmets/, bodies/ and
    /// legs/ folders (the equipment parts); registered once per start.</summary>
    static void RegisterSkinPrefabs()
    {
        // Checking only the first skin's path makes later calls return at once, since this path is
        // registered by the loop below.
        if (Resources.Load("PlayerSkins/skin_baseRed") != null) return;
        foreach (var (name, _, _) in Skins)
        {
            // Each whole skin gets a sprite named after it and a Trail child, and is registered
            // under PlayerSkins/ with the name the guard checks.
            var skin = Host.Asset(name);
            skin.Add<SpriteRenderer>(r => r.sprite = new Sprite { name = name });
            Build.Obj("Trail", skin).Add<TrailRenderer>();
            Host.RegisterPrefab("PlayerSkins/" + name, skin);
        }

        // Adds a named child with a SpriteRenderer whose sprite joins the prefab's name and the
        // child's name. For example, an asset named helmet_visor gets a Head part whose sprite is
        // named helmet_visor_Head.
        GameObject Part(GameObject prefab, string child)
        {
            var part = Build.Obj(child, prefab);
            part.Add<SpriteRenderer>(r => r.sprite = new Sprite { name = prefab.name + "_" + child });
            return part;
        }
        foreach (var (name, title) in new[] { ("helmet_base", "Base Helmet"), ("helmet_visor", "Visor Helmet") })
        {
            var prefab = Host.Asset(name);
            // The helmet's item sprite is the very Sprite object of its Head part.
            prefab.Add<Helmet>(h => { h.itemName = title; h.helmet = Part(prefab, "Head"); h.sprite = h.helmet.GetComponent<SpriteRenderer>().sprite; });
            Host.RegisterPrefab(SkinData.helmetPath + name, prefab);
        }
        foreach (var (name, title) in new[] { ("body_base", "Base Suit"), ("body_armor", "Armor Suit") })
        {
            var prefab = Host.Asset(name);
            prefab.Add<Body>(b =>
            {
                b.itemName = title;
                b.bodyObject = Part(prefab, "Body");
                b.LShoulderObject = Part(prefab, "LShoulder");
                b.LArmObject = Part(prefab, "LArm");
                b.RShoulderObject = Part(prefab, "RShoulder");
                b.RArmObject = Part(prefab, "RArm");
                // These part names are lowercase with underscores, unlike the Bone names in
                // SkinMenu.
                b.backpackObject = Part(prefab, "backpack");
                b.antennaTopObject = Part(prefab, "antenna_top");
                b.antennaBottomObject = Part(prefab, "antenna_bottom");
                // The body item's sprite is taken from its Body part.
                b.sprite = b.bodyObject.GetComponent<SpriteRenderer>().sprite;
            });
            Host.RegisterPrefab(SkinData.bodyPath + name, prefab);
        }
        foreach (var (name, title) in new[] { ("legs_base", "Base Legs"), ("legs_boots", "Moon Boots") })
        {
            var prefab = Host.Asset(name);
            prefab.Add<Legs>(l =>
            {
                l.itemName = title;
                l.leftLeg = Part(prefab, "LLeg");
                l.rightLeg = Part(prefab, "RLeg");
                // The legs item's sprite is taken from the left leg only.
                l.sprite = l.leftLeg.GetComponent<SpriteRenderer>().sprite;
            });
            Host.RegisterPrefab(SkinData.legsPath + name, prefab);
        }
    }
}
