/*
 * Drives the menu's shop through the same host. The tests cover buying the chest and opening the
 * gift it rolls, the premium and scrap that gift pays, the chest's price ladder and its timed
 * reset, the gift tiers and their power-up charges, the gacha rate panel and the skin gacha. They
 * also cover the one-time shop tutorial, the skin carousel and the equipment menu. Tests boot to
 * the menu, seed PlayerData.current with scrap, and read results back from PlayerData and from
 * on-screen text labels. Several tests reboot from the returned save path to check that purchases,
 * tutorial state and the equipped skin persist.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The shop: the chest and its gift, the gacha rates, the shop tutorial, the skin menu and the equipment menu.</summary>
public class ShopTests
{
    /// <summary>
    /// The shop's own chest; its id, ShopChest, is the one that rewards are paid against below.
    /// </summary>
    static s_ChestRewards Chest => World.Get<s_ChestRewards>("ShopChest");
    static int Scrap => PlayerData.current.GetCurrentScrapAmount();
    static int Premium => PlayerData.current.GetCurrentPremiumCurrencyAmount();
    static string Text(string name) => World.Get<TextMeshProUGUI>(name).text;

    static void OpenShop()
    {
        Assert.True(Host.Click("ShopButton"));
        // Two frames let the shop panel open before its labels are read.
        Host.Frames(2);
    }

    /// <summary>Buys the chest from the open shop and waits for the shop to close over the gift.</summary>
    static void BuyChest()
    {
        Assert.True(Host.Click("BuyChest"));
        // Forty frames cover the shop closing and the gift chest appearing, as the first test
        // asserts.
        Host.Frames(40);
    }

    [Fact]
    public void BuyingTheChestTakesItsPriceOnceAndTheFirstGiftIsLargeAndPaidOnce()
    {
        World.BootToMenu();
        PlayerData.current.AddScrapPoints(1000);
        OpenShop();
        Assert.Equal("400", Text("ChestPrice"));
        BuyChest();
        // The first price is 400, so 1000 leaves 600.
        Assert.Equal(600, Scrap);
        Assert.False(World.Find("ShopPanel").activeSelf);
        Assert.True(World.Find("GiftChest").activeInHierarchy);
        // No premium is paid until the gift is opened.
        Assert.Equal(0, Premium);

        Assert.True(Host.Click("GiftChest"));
        // A second click fails, so the gift opens only once.
        Assert.False(Host.Click("GiftChest"));
        int premium = int.Parse(Text("PremiumGift")), scrap = int.Parse(Text("ScrapGift"));
        // The first gift falls in the large tier's ranges, 10–20 premium and 500–1000 scrap, the
        // same as GrantLargeGift below.
        Assert.InRange(premium, 10, 20);
        Assert.InRange(scrap, 500, 1000);
        Assert.Equal(premium, Premium);
        Assert.Equal(600 + scrap, Scrap);
        Assert.False(PlayerData.current.IsFirstTimeGift());
        Assert.Equal((600 + scrap).ToString(), Text("ScrapText"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheGiftChestTakesItsOwnAudioSourcesWhenUnsetAndOpensWithoutASoundSource()
    {
        World.BootToMenu();
        Host.SetToggle("MusicToggle", true);
        var gatcha = World.Get<s_GatchaAnimation>("GiftChest");
        // With both sources cleared, the chest must find its own when it is bought; with music on,
        // the idle one is expected to be muted.
        gatcha.gatchaIdleAudioSource = gatcha.gatchaAudioSource = null;    // left unassigned
        PlayerData.current.AddScrapPoints(400);
        OpenShop();
        BuyChest();
        Assert.True(gatcha.gatchaIdleAudioSource.mute);

        // Cleared again after the buy, so the gift opens with no source to play its sound.
        gatcha.gatchaAudioSource = null;                                    // no sound source to play on
        Assert.True(Host.Click("GiftChest"));
        Assert.InRange(Premium, 10, 20);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheGiftPaysOnlyTheChestThatRolledIt()
    {
        World.BootToMenu();
        PlayerData.current.AddScrapPoints(1000);
        // A copy under another id rolls its own gift first; opening the shop chest's gift must
        // still pay exactly the amounts shown on its labels.
        var other = UnityEngine.Object.Instantiate(Chest);
        other.chestID = "OtherChest";
        // One frame lets the copy start before it rolls.
        Host.Frame();
        other.GrantRandomGift();
        OpenShop();
        BuyChest();
        Assert.True(Host.Click("GiftChest"));
        Assert.Equal(int.Parse(Text("PremiumGift")), Premium);
        Assert.Equal(600 + int.Parse(Text("ScrapGift")), Scrap);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void WithTooLittleScrapTheBuyButtonIsNotInteractable()
    {
        World.BootToMenu();
        PlayerData.current.AddScrapPoints(399);
        OpenShop();
        // 399 is one short of the 400 price.
        Assert.False(World.Get<Button>("BuyChest").interactable);
        Assert.False(Host.Click("BuyChest"));
        PlayerData.current.AddScrapPoints(1);
        // UpdateGUI re-reads the wallet, so the button becomes usable at exactly 400.
        World.Get<s_ShopManager>("ShopManager").UpdateGUI();
        Assert.True(Host.Click("BuyChest"));
        Assert.Equal(0, Scrap);
    }

    [Fact]
    public void ChestPriceStepsUpToItsCapAndResetsAfterItsTime()
    {
        string save = World.BootToMenu();
        PlayerData.current.AddScrapPoints(5000);
        // The price after each buy goes 400→500→600, then stays capped at 600; 5000 covers the
        // 1500 in total.
        foreach (var (price, next) in new[] { (400, "500"), (500, "600"), (600, "600") })
        {
            int before = Scrap;
            OpenShop();
            BuyChest();
            // Each buy takes the price shown before it, measured before the gift pays out.
            Assert.Equal(before - price, Scrap);
            Assert.True(Host.Click("GiftChest"));
            Host.Click("CloseGift");
            OpenShop();
            Assert.Equal(next, Text("ChestPrice"));
            Host.Click("CloseShop");
            // Thirty frames let the shop close before the next round.
            Host.Frames(30);
        }
        // The reset time saved on buying lies more than 23 hours ahead.
        Assert.True(PlayerData.current.GetChestBuyTime() > DateTime.UtcNow.AddHours(23));

        // The saved reset time has passed: the price is back at 400, also after a restart.
        PlayerData.current.SetChestBuyTime(DateTime.UtcNow.AddMinutes(-1));
        // Saved before the reboot, so the past reset time is what gets loaded.
        SaveLoadData.Save();
        World.Boot(save);
        OpenShop();
        Assert.Equal("400", Text("ChestPrice"));
    }

    [Fact]
    public void GiftTiersPayTheirRangesAndChargesGoToAnUnlockedPowerUp()
    {
        World.BootToMenu();
        var chest = Chest;
        // Each tier's bounds are inclusive ranges for what it adds, measured as differences from
        // the values before the grant.
        foreach (var (grant, premium, scrap, charges) in new (Action, (int, int), (int, int), (int, int))[]
        {
            (chest.GrantSmallGift, (1, 2), (50, 150), (0, 1)),
            (chest.GrantMediumGift, (3, 5), (200, 400), (1, 3)),
            (chest.GrantLargeGift, (10, 20), (500, 1000), (4, 6)),
        })
        {
            int p = Premium, s = Scrap, j = PlayerData.current.jetpackAmount;
            // Only the jetpack is unlocked, so ghookAmount must stay 0.
            PlayerData.current.UnlockJetpack();
            grant();
            // Granting only rolls the gift; GivePlayerRewards with the matching id pays it.
            chest.GivePlayerRewards("ShopChest");
            Assert.InRange(Premium - p, premium.Item1, premium.Item2);
            Assert.InRange(Scrap - s, scrap.Item1, scrap.Item2);
            Assert.InRange(PlayerData.current.jetpackAmount - j, charges.Item1, charges.Item2);
            Assert.Equal(0, PlayerData.current.ghookAmount);
        }

        // Another chest's id pays nothing; with the jetpack locked the charges are dropped.
        int before = Premium;
        chest.GivePlayerRewards("OtherChest");
        Assert.Equal(before, Premium);
        // A new PlayerData has no power-up unlocked, so the large tier's charges go nowhere, while
        // its premium is still paid.
        PlayerData.current = new PlayerData();
        chest.GrantLargeGift();
        chest.GivePlayerRewards("ShopChest");
        Assert.Equal(0, PlayerData.current.jetpackAmount + PlayerData.current.ghookAmount);
        Assert.InRange(Premium, 10, 20);
    }

    [Fact]
    public void GachaRatePanelShowsEachRaritysRoundedShareAndTheSkinGachaDrawsByThoseRarities()
    {
        World.BootToMenu();
        OpenShop();
        Assert.True(Host.Click("GachaRatesButton"));
        Host.Frame();
        // Weights 100, 50, 25, 5 (scrap) and 60, 40, 30, 10 (premium).
        Assert.Equal("GachaRatePanel active: 56 | 28 | 14 | 3 | 43 | 29 | 21 | 7", Host.Show("GachaRatePanel"));
        Host.Click("CloseGachaRates");
        Assert.False(World.Find("GachaRatePanel").activeSelf);
        Host.Click("CloseShop");
        Host.Frames(30);

        // Only one rarity can come up: its skin is drawn; with none of it left, the last unowned skin.
        Host.Click("SkinMenuButton");
        Host.Frames(5);
        Assert.True(Host.Click("GatchaButton"));
        foreach (var (only, drawn) in new[] { (ItemRarity.Rare, "skin_green"), (ItemRarity.UltraRare, "skin_gold"), (ItemRarity.Rare, "skin_blue") })
        {
            foreach (var r in World.Find("ItemRarities").GetComponentsInChildren<ItemRarityScript>())
                r.normalFindChance = r.itemRarity == only ? 1 : 0;
            // Q triggers one draw in the open gacha.
            Host.PressKey(KeyCode.Q);
            Host.Frame();
            Assert.Equal(drawn, PlayerData.current.boughtSkinNames.Last());
        }
        // Four skins are owned: the starting one plus three draws, none duplicated.
        Assert.Equal(4, PlayerData.current.boughtSkinNames.Count);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ShopTutorialRunsAtItsLevelPaysOnceAndCompletesOnTheFirstBuy()
    {
        string save = World.BootToMenu();
        Assert.False(World.Find("ShopTutorialPanel1").activeSelf);
        // The tutorial is keyed to highest level 4, and it appears only after saving and
        // rebooting.
        PlayerData.current.SetHighestLevelPassed(4);
        SaveLoadData.Save();

        World.Boot(save);
        Assert.True(World.Find("ShopTutorialPanel1").activeSelf);
        // The tutorial grants 400 scrap, exactly the chest's price.
        Assert.Equal("400", World.Get<Text>("TutorialScrapCounter").text);
        World.Boot(save);
        Assert.True(World.Find("ShopTutorialPanel1").activeSelf);
        // Booting again before completion shows the panel again but does not grant another 400.
        Assert.Equal(400, Scrap);

        Host.Click("ShopTutorialOk1");
        Assert.True(Host.Click("TutorialShopButton"));
        Host.Frame();
        Assert.True(World.Find("ShopTutorialObjects").activeInHierarchy);
        Assert.True(Host.Click("TutorialBuyChest"));
        // The tutorial buy spends all 400 and marks the tutorial as completed.
        Assert.Equal(0, Scrap);
        Assert.True(PlayerData.current.shopTutorialCompleted);
        Assert.True(World.Find("ShopTutorialPanel3").activeSelf);

        World.Boot(save);
        Assert.False(World.Find("ShopTutorialPanel1").activeSelf);
        // After completion, a reboot neither shows the tutorial nor grants scrap again.
        Assert.Equal(0, Scrap);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void SkinMenuEquipsAnOwnedSkinKeptAcrossARestartAndTheGachaUnlocksANewOne()
    {
        string save = World.BootToMenu();
        Assert.True(Host.Click("SkinMenuButton"));
        Host.Frames(5);
        // The equipped skin's name gets " (Equipped)" appended.
        Assert.Equal("Spacesuit (Equipped)", Text("SkinName"));
        Host.Click("NextSkin");
        // Unowned skins are shown masked and cannot be equipped.
        Assert.Equal("???", Text("SkinName"));
        Assert.Equal("LOCKED", Text("SkinDescription"));
        Assert.False(World.Get<Button>("EquipSkin").interactable);

        Assert.True(Host.Click("GatchaButton"));
        Host.PressKey(KeyCode.Q);
        Host.Frame();
        var bought = PlayerData.current.boughtSkinNames;
        // The gacha adds one skin after the starting skin_baseRed.
        Assert.Equal(2, bought.Count);
        string drawn = bought[1], title = World.Get<s_SkinDescription>(drawn).skinName;
        Assert.Equal("skin_baseRed", bought[0]);
        // The drawn skin's prefab is spawned as the spawn point's first child and carries Unity's
        // "(Clone)" suffix.
        Assert.Equal(drawn + "(Clone)", World.Find("SkinSpawnPoint").transform.GetChild(0).name);
        Assert.True(Host.Click("GatchaBack"));
        // Back from the gacha, the carousel shows the drawn skin.
        Assert.Equal(title, Text("SkinName"));
        Assert.True(Host.Click("EquipSkin"));
        Assert.Equal(title + " (Equipped)", Text("SkinName"));
        Assert.Equal(drawn, PlayerData.current.GetEquippedSkinName());

        World.Boot(save);
        Assert.True(Host.Click("SkinMenuButton"));
        Host.Frames(5);
        Assert.Equal(title + " (Equipped)", Text("SkinName"));
        // The preview sprite's name matches the saved skin name, so the restored choice drives the
        // player preview.
        Assert.Equal(drawn, World.Find("SkinPreview").GetComponent<s_PlayerSkin>().equippedSkin.GetComponent<SpriteRenderer>().sprite.name);
        while (Text("SkinName") != "Spacesuit") Host.Click("PreviousSkin");
        Assert.True(World.Get<Button>("EquipSkin").interactable);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheSkinCarouselScalesTheSkinsByTheirDistanceToTheCamera()
    {
        World.BootToMenu();
        Host.Click("SkinMenuButton");
        Host.Frames(5);
        Host.Click("NextSkin");
        Host.Frames(3);
        // Every skin is within 1.5 units of the camera, so each gets the largest scale.
        Assert.Equal(2f, ((Vector2)World.Find("skin_blue").transform.localScale).magnitude, 3);
    }

    [Fact]
    public void EquipmentPartsTurnWithTheirBones()
    {
        World.BootToMenu();
        var arm = World.Get<s_PlayerCharacterSkinPrefabs>("EquipmentPlayer").LArm;
        // The bone is turned 40 degrees before the menu opens, so the part must follow a non-zero
        // rotation.
        arm.localRotation = Quaternion.Euler(0, 0, 40);
        Host.Click("SkinMenuButton");
        Host.Frame();
        Host.Click("EquipmentButton");
        Host.Frame();
        // The part, the bone's first child, must end within 0.01 degrees of the bone's world
        // rotation.
        Assert.True(Quaternion.Angle(arm.rotation, arm.GetChild(0).rotation) < 0.01f);
    }

    [Fact]
    public void EquipmentMenuBuildsOneButtonPerPartWithLockedOnesNotClickable()
    {
        World.BootToMenu();
        Host.Click("SkinMenuButton");
        Host.Frame();
        Assert.True(Host.Click("EquipmentButton"));
        Host.Frame();
        // Each panel holds one owned starting part followed by one locked part.
        foreach (var (panel, owned, locked) in new[] { ("HelmetPanel", "Base Helmet", "Visor Helmet"), ("BodyPanel", "Base Suit", "Armor Suit"), ("LegsPanel", "Base Legs", "Moon Boots") })
        {
            var buttons = World.Find(panel).GetComponentsInChildren<Button>();
            Assert.Equal(2, buttons.Length);
            Assert.Equal(owned, buttons[0].GetComponentInChildren<Text>().text);
            Assert.True(buttons[0].interactable);
            // Locked parts get a new line with "(Locked)" after their name, and their button is
            // disabled.
            Assert.Equal(locked + "\n(Locked)", buttons[1].GetComponentInChildren<Text>().text);
            Assert.False(buttons[1].interactable);
        }
        Assert.Empty(Host.Exceptions);
    }
}
