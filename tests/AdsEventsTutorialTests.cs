/*
 * These tests boot the game through World and drive it through Host with clicks, frame and second
 * waits, touches and key presses. They then check PlayerData.current, named UI objects and the
 * events recorded in Analytics.events. The helpers set up the common situations: Restarted edits a
 * player's save and boots from the same path again, Shop reopens the shop so its ad buttons
 * refresh, and PlayLevel starts a level. Several tests call World.Boot with the path from
 * BootToMenu, to check what survives a restart.
 */
using System;
using System.Linq;
using ChartboostSDK;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Rewarded ads and the interstitial, analytics, menu events, the tutorials, and the remaining components.</summary>
public class AdsEventsTutorialTests
{
    /// <summary>
    /// An expression-bodied property, so it reads PlayerData.current on each use and follows
    /// whatever data the latest boot loaded.
    /// </summary>
    static PlayerData Data => PlayerData.current;
    static string Text(string name) => World.Get<TextMeshProUGUI>(name).text;
    static bool Interactable(string name) => World.Get<Button>(name).interactable;
    static GameObject Player => World.Find("Player");
    static bool Active(string name) => World.Find(name).activeSelf;
    /// <summary>
    /// Compares values through ToString, so an int, float or enum argument matches a stored value
    /// with the same text. For example, Sent("Level_1", "Jumps", 1f) matches a stored 1 because
    /// both give "1". A missing key or a null value never matches.
    /// </summary>
    static bool Sent(string name, string key, object value) =>
        Analytics.events.Any(e => e.name == name && e.eventData.TryGetValue(key, out var v) && Equals(v?.ToString(), value.ToString()));

    /// <summary>A player (past the welcome event) whose save set changed, started again.</summary>
    static string Restarted(Action<PlayerData> set)
    {
        string path = World.BootToMenu();
        set(Data);
        Data.SetEnergyRegenTime(DateTime.UtcNow);
        // The edited data is saved before the boot on the next line, so that boot loads the
        // changed save.
        SaveLoadData.Save();
        World.Boot(path);
        return path;
    }

    /// <summary>Opens the shop (closing it first): its ad buttons refresh.</summary>
    static void Shop()
    {
        // An already open shop is closed and given 30 frames first, so the ShopButton click opens
        // it anew.
        if (Active("ShopPanel")) { Host.Click("CloseShop"); Host.Frames(30); }
        Assert.True(Host.Click("ShopButton"));
        Host.Frames(2);
    }

    /// <summary>Level n: a new player's first from the map's panel (which readies the ads), others as the map loads them.</summary>
    static void PlayLevel(int n, bool jumpTutorialDone = true, string play = "NewPlayButton")
    {
        // By default the jump tutorial's menu event is recorded as completed, so the tutorial
        // stays closed. The jump tutorial test passes false to get it.
        if (jumpTutorialDone) { var e = new MenuEvent(Scenes.JumpTutorialID); e.SetAsCompleted(); Data.AddMenuEvent(e); }
        // Only a player with no level passed goes through the map's panel and the button named by
        // play, which is NewPlayButton by default and NewLevelStartAdButton or PlayButton in other
        // tests. Every other case loads the level directly.
        if (n == 1 && Data.GetHighestLevelPassed() == 0)
        {
            Host.Click("PlanetPlayButton");
            Host.Seconds(0.5f);
            Assert.True(Host.Click(play));
        }
        else World.LoadLevel(n);
        Host.Seconds(3);
    }

    /// <summary>
    /// The vector is handed to World.Jump as the jump's input, and seconds is how long the jump is
    /// given to play out.
    /// </summary>
    static void Jump(float dx, float dy, float seconds = 2.5f) => World.Jump(new Vector2(dx, dy), seconds);

    [Fact]
    public void TheJumpTutorialCapsTheFirstJumpUntilTheBoostIsTakenAndCompletesOnPassingTheLevel()
    {
        string path = World.BootToMenu();
        PlayLevel(1, false);
        var jump = Player.GetComponent<s_PlayerAction_Jump>();
        Assert.Equal(GameState.PlayingLevel, s_GameController.gameControllerSingleton.CurrentGameState());
        Assert.True(World.Find("JumpTutorialPanel").activeInHierarchy && Host.Click("JumpTutorialOk"));

        Jump(-130, -130);
        // After the first jump, the speed is clamped to 5.5 and the power to 9, and the boost
        // panel is open.
        Assert.True(jump.jumpSpeedClamped == 5.5f && jump.maxJumpPower == 9 && World.Find("JumpBoostPanel").activeInHierarchy);
        Assert.Equal("BarrenPlanetCore", Player.transform.parent.name);
        // The two further jumps bring the count to three, the JumpCount the Completed event must
        // carry.
        Jump(113, -113, 4);
        Jump(-113, -65, 5);
        Assert.True(Active("LevelPassedPanel"));
        Assert.True(Sent("TutorialEvent:JumpBoost", "JumpCount", 1) && Sent("TutorialEvent:SecondPlanet", "JumpCount", 1));
        Assert.True(Sent("TutorialEvent:Completed", "JumpCount", 3) && Sent("Level_1", "State", "Passed"));
        Assert.Empty(Host.Exceptions);

        // After a restart the completed tutorial stays closed, while maxJumpPower is still 9.
        World.Boot(path);
        PlayLevel(1, false);
        Assert.True(!Active("JumpTutorialCanvas") && Player.GetComponent<s_PlayerAction_Jump>().maxJumpPower == 9);
    }

    [Fact]
    public void ShopAdsPayTheirOwnRewardOnceAndShowTheirCooldownAlsoAfterARestart()
    {
        string path = Restarted(d => d.energyAmount = 10);
        Shop();
        foreach (var ad in new[] { "ScrapBoostAdButton", "ScrapMagnetAdButton", "ShopEnergyAdButton" })
        {
            Assert.True(Host.Click(ad));
            // A second click on the same ad button returns false, so each ad pays only once. The
            // energy ad adds 10, taking 10 to the 20 checked below.
            Assert.False(Host.Click(ad));
        }
        Assert.True(Data.IsPremiumDoubleScrapActive() && Data.IsPremiumScrapMagnetActive() && Data.energyAmount == 20);
        Assert.True(Host.Click("DailyGiftAdButton"));
        Host.Frames(40);
        Assert.True(Host.Click("GiftChest"));
        Assert.True(Data.GetCurrentPremiumCurrencyAmount() > 0);
        Assert.True(Sent("Ad:EnergyAd", "Status", AdStatus.Finished) && Sent("ShopEvent", "Event", ShopAnalyticEvent.WatchedAd));

        // The first pass checks the cooldowns in the same session and then reboots. The second
        // pass checks them after that restart.
        for (int run = 0; run < 2; run++)
        {
            Shop();
            foreach (var ad in new[] { "ScrapBoostAdButton", "ScrapMagnetAdButton", "ShopEnergyAdButton" })
                Assert.StartsWith("29:", Text(ad + "Cooldown"));
            Assert.StartsWith("23:59:", Text("DailyGiftAdButtonCooldown"));
            Assert.False(Interactable("DailyGiftAdButton") || Interactable("ScrapBoostAdButton"));
            World.Boot(path);
        }
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AnAdButtonWhoseCooldownRanOutUnlocksWhenTheLevelPanelOpensAgain()
    {
        Restarted(d => d.energyAmount = 5);
        s_AdManager.adManager.scrapRecoverCooldownInMinutes = 0;             // the energy ad's cooldown runs out at once
        Host.Click("PlanetPlayButton");
        Host.Seconds(0.5f);
        // The energy ad is watched once from the level panel. The panel is then closed and
        // reopened, and with a zero cooldown the button must be open again with an empty cooldown
        // label.
        Assert.True(Host.Click("NewEnergyButton"));
        Host.Click("NewCloseButton");
        Host.Seconds(0.5f);
        Host.Click("PlanetPlayButton");
        Host.Seconds(0.5f);
        Assert.True(Interactable("NewEnergyButton"));
        Assert.Equal("", Text("NewEnergyButtonCooldown"));
    }

    [Fact]
    public void ARecoveryAdAfterTheLastRecoveryRanOutGivesAFullCharge()
    {
        World.BootToMenu();
        PlayLevel(1);
        // The same jump ends level 1 with Failed:Boundary in the analytics test, which opens the
        // end panel with the recovery ad.
        Jump(113, -65, 6);
        Assert.True(Host.Click("ScrapRecoverAdButton"));
        Data.SetScrapRecoverEndTime(DateTime.UtcNow.AddMinutes(-40));        // the recovery ran out
        s_AdManager.adManager.ShowRewardedAd(AdType.ScrapRecoverAd);
        // The recovery end time is counted from now, 29 to 30 minutes ahead, not from the end time
        // that already ran out.
        Assert.InRange((Data.GetScrapRecoverEndTime() - DateTime.UtcNow).TotalMinutes, 29, 30);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheLevelStartAdPlaysWithoutEnergyAndTheEndPanelsAdsRecoverOrDoubleTheScrapOnce()
    {
        World.BootToMenu();
        PlayLevel(1, true, "NewLevelStartAdButton");
        // The start ad's button loads Level1, and energyAmount reads 25 once it has.
        Assert.True(SceneManager.GetActiveScene().name == "Level1" && Data.energyAmount == 25);
        Jump(113, -65, 6);
        Assert.True(Host.Click("ScrapRecoverAdButton") && !Host.Click("ScrapRecoverAdButton"));
        Assert.True(Data.GetRecoverScrapActiveStatus());
        Assert.InRange((Data.GetScrapRecoverEndTime() - DateTime.UtcNow).TotalMinutes, 29, 30);

        Host.Click("ContinueButton");
        Jump(-65, -113, 8);
        int earned = int.Parse(Text("ScrapEarned")), scrap = Data.GetCurrentScrapAmount();
        Assert.True(earned > 0 && Host.Click("DoubleScrapAdButton") && !Host.Click("DoubleScrapAdButton"));
        // Doubling adds the earned scrap once more, and the label shows twice the amount. For
        // example, with 40 earned, scrap grows by 40 and the label reads +80.
        Assert.Equal(scrap + earned, Data.GetCurrentScrapAmount());
        Assert.True(Text("ScrapEarned") == "+" + 2 * earned && Sent("ScrapSource:DoubleAd", "Amount", earned));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ASkippedOrFailedAdPaysNothingAndTheNextWatchedOnePaysOnce()
    {
        Restarted(d => d.energyAmount = 10);
        Shop();
        // One provider's next ad is skipped and the other's fails. Neither click may pay,
        // whichever provider serves which ad.
        Chartboost.nextResult = ShowResult.Skipped;
        Advertisement.nextResult = ShowResult.Failed;
        Host.Click("ShopEnergyAdButton");
        Host.Click("ScrapBoostAdButton");
        Assert.True(Data.energyAmount == 10 && !Data.IsPremiumDoubleScrapActive());
        Assert.True(Sent("Ad:scrapBoostVideo", "Status", AdStatus.Failed));

        // With both providers finishing, a reopened shop pays both ads.
        Chartboost.nextResult = Advertisement.nextResult = ShowResult.Finished;
        Shop();
        Assert.True(Host.Click("ShopEnergyAdButton") && Host.Click("ScrapBoostAdButton"));
        Assert.True(Data.energyAmount == 20 && Data.IsPremiumDoubleScrapActive());
    }

    [Fact]
    public void TheInterstitialShowsBetweenLevelsOnlyWhileTheAdsToggleIsOnAndTheToggleIsKept()
    {
        string path = World.BootToMenu();
        PlayLevel(1);
        Assert.True(Host.Click("QuitButton"));
        Host.Frames(2);
        // Quitting level 1 records exactly one interstitial.
        Assert.Single(Chartboost.interstitialsShown);
        Assert.True(Host.SetToggle("AdsToggle", false));

        World.Boot(path);
        // The toggle's off state survives the restart, and the AdsStatus label reads Off.
        Assert.True(!World.Get<Toggle>("AdsToggle").isOn && World.Get<Text>("AdsStatus").text == "Off");
        PlayLevel(1, true, "PlayButton");
        Host.Click("QuitButton");
        Host.Frames(2);
        // With the toggle off, the quit shows no interstitial and still returns to MainMenu.
        Assert.True(Chartboost.interstitialsShown.Count == 0 && SceneManager.GetActiveScene().name == "MainMenu");
    }

    [Fact]
    public void AnalyticsGetTheMenusAndLevelsEventsWithTheirValuesAndNoneInDevMode()
    {
        Restarted(d => d.AddScrapPoints(400));
        Shop();
        Host.Click("BuyChest");
        Host.Frames(40);
        Host.Click("GiftChest");
        // The 400 scrap added by Restarted is what the chest costs, recorded as ScrapSink:Chest
        // with Amount 400.
        Assert.True(Sent("ShopEvent", "Event", ShopAnalyticEvent.ShopOpened) && Sent("ScrapSink:Chest", "Amount", 400));
        Assert.True(Sent("ScrapSource", "Source", "DailyGift") && Sent("PremiumSource", "Source", "DailyGift"));

        PlayLevel(1);
        Assert.True(Sent("Levels_Started", "Level", 1) && Sent("Level_1", "State", "Started"));
        Jump(113, -65, 6);
        Assert.True(Sent("Level_1", "State", "Failed:Boundary") && Sent("Level_1", "Jumps", 1f));
        Host.Click("QuitButton");
        Assert.True(Sent("Level_1", "State", "Quit"));
        Host.Frames(5);
        Host.Click("PlanetPlayButton");
        Host.Seconds(0.5f);
        Host.Click("SkipLevelButton");
        // Skipping the level costs 1 premium currency.
        Assert.True(Sent("PremiumSink:LevelSkip", "Amount", 1) && Sent("LevelSkip", "Level", 1));
        Host.Frames(10);

        // Once devMode is on, opening the shop and watching an ad must add no analytics events at
        // all.
        World.Get<s_AnalyticsManager>("AnalyticsManager").devMode = true;
        int sent = Analytics.events.Count;
        Shop();
        Host.Click("ScrapBoostAdButton");
        Assert.Equal(sent, Analytics.events.Count);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void MenuEventsWhoseTriggerHoldsOpenOneAfterAnotherPayOnceAndAreRememberedTheLastShowingTheChapterEnd()
    {
        string path = World.BootToMenu();
        Assert.Equal("Welcome, astronaut!", Text("EventTitle"));
        Assert.Equal("Tap a planet to fly to it.", Text("EventInfo"));
        Host.Click("EventCloseButton");
        Data.SetHighestLevelPassed(3);
        for (int i = 0; i < 6; i++) Data.AddToCurrentTaskPoints();
        SaveLoadData.Save();

        World.Boot(path);
        // Passing three levels and six task points makes two events due, which open one after
        // another in the order checked here.
        Assert.Equal("Two levels passed!", Text("EventTitle"));
        Assert.True(Text("EventPremium") == "5" && !Active("EventScrap"));
        Host.Click("EventCloseButton");
        Assert.Equal("Medal collector", Text("EventTitle"));
        Assert.True(Text("EventScrap") == "200" && !Active("EventPremium"));
        Host.Click("EventCloseButton");
        // Closing the last event opens the chapter end instead of another event.
        Assert.True(!Active("EventPanel") && Active("ChapterOneEnd") && Host.Click("ChapterEndClose"));
        Assert.True(Sent("PremiumSource:EventReward", "Amount", 5f) && Sent("ScrapSource:EventReward", "Amount", 200f));

        World.Boot(path);
        Assert.False(Active("EventPanel") || Active("ChapterOneEnd"));
        // After a restart, premium 5 and scrap 200 are unchanged, so the events did not pay again.
        Assert.Equal((5, 200, 1, 1), (Data.GetCurrentPremiumCurrencyAmount(), Data.GetCurrentScrapAmount(), Data.jetpackAmount, Data.ghookAmount));
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData(1, 5, "")]
    [InlineData(2, 5, "Two levels passed!")]
    [InlineData(1, 6, "Medal collector")]
    public void EventTriggersHoldFromTheirLevelOrMedalCount(int passed, int medals, string opened)
    {
        // The rows show that passing two levels opens the level event and six medals open the
        // medal event. One level with five medals opens none.
        Restarted(d =>
        {
            d.SetHighestLevelPassed(passed);
            for (int i = 0; i < medals; i++) d.AddToCurrentTaskPoints();
        });
        // An inactive panel is mapped to "", the expected title for the row with no event.
        Assert.Equal(opened, Active("EventPanel") ? Text("EventTitle") : "");
    }

    [Fact]
    public void TheEnergyTutorialOpensAtZeroEnergyPointsAtTheShopThenAtTheEnergyAd()
    {
        string path = Restarted(d => d.energyAmount = 0);
        Assert.Equal("Out of energy", Text("EventTitle"));
        // At zero energy the shop button's animator has InUse set, alongside the exclamation mark
        // and the dark screen.
        Assert.True(Active("ShopExclamationMark") && Active("EnergyTutorialDarkScreen"));
        Assert.True(World.Get<Animator>("ShopButton").GetBool("InUse"));
        Host.Click("EventCloseButton");
        Shop();
        Assert.False(Active("ShopExclamationMark") || Active("EnergyTutorialDarkScreen"));
        // The energy ad completes menu event 100, so after the restart at zero energy neither the
        // event nor the exclamation mark comes back.
        Assert.True(Host.Click("ShopEnergyAdButton") && Data.energyAmount == 10 && Data.ReturnMenuEventByID(100).IsCompleted());

        Data.energyAmount = 0;
        SaveLoadData.Save();
        World.Boot(path);
        Assert.False(Active("EventPanel") || Active("ShopExclamationMark"));
    }

    [Fact]
    public void TheZoomTutorialStopsTheGameThroughItsPhasesAndThenTheZoomButtonShowsTheWholeLevelWhileHeld()
    {
        World.BootToMenu();
        PlayLevel(Scenes.ZoomTutorialLevel);
        // The tutorial holds timeScale at 0 with the normal zoom button hidden until its two
        // phases are clicked through.
        Assert.True(Time.timeScale == 0 && !Active("ZoomButton"));
        Assert.Equal("Show whole level!", World.Get<Text>("ZoomTutorialInfo").text);
        Host.Click("TutorialZoomButton");
        Assert.Equal("Show player!", World.Get<Text>("ZoomTutorialInfo").text);
        Host.Click("TutorialZoomButton");
        Assert.True(Time.timeScale == 1 && !Active("ZoomTutorialUI") && Active("ZoomButton"));
        Assert.True(Data.ReturnMenuEventByID(Scenes.ZoomTutorialID).IsCompleted());

        Host.Seconds(2.5f);
        // A touch held at (90, 1700), expected to land on the zoom button, sets the camera size to
        // 30. Releasing it returns the size to 7.
        Host.Touches.Add(new Vector2(90, 1700));
        Host.Frames(2);
        Assert.Equal(30f, Camera.main.orthographicSize);
        Host.Touches.Clear();
        Host.Frames(2);
        Assert.Equal(7f, Camera.main.orthographicSize);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void RReloadsTheSceneAndButtonsPlayTheirSoundWithTheirLabelPressedDown()
    {
        World.BootToMenu();
        // Scene loads are counted by the log line World counts, so pressing R must add exactly one
        // load of MainMenu.
        int loads = World.Count("[scene MainMenu loaded]");
        Host.PressKey(KeyCode.R);
        Host.Frames(2);
        Assert.Equal(loads + 1, World.Count("[scene MainMenu loaded]"));

        var played = World.Get<AudioSource>("SFX").played;
        Host.Click("ShopButton");
        Assert.Equal("buttonSound", played.Last().name);
        var label = World.Find("ShopButtonLabel").transform;
        Vector3 rest = label.position;
        Host.Touches.Add(new Vector2(990, 1680));
        Host.Frames(2);
        // While a touch is held on the shop button its label is offset by (3, -5, 0), and it goes
        // back to rest on release.
        Assert.Equal(rest + new Vector3(3, -5, 0), label.position);
        Host.Touches.Clear();
        Host.Frames(2);
        Assert.Equal(rest, label.position);
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData(90, "01:29:5")]
    [InlineData(5, "04:5")]
    [InlineData(-1, "")]
    public void ACooldownShowsHoursOnlyFromAnHourAndASavedOneThatEndedLeavesTheButtonOpen(int minutes, string text)
    {
        // A cooldown 90 minutes away shows hours, 01:29:5x once a few seconds have passed. A 5
        // minute cooldown shows only 04:5x. One that ended a minute ago shows an empty label.
        Restarted(d => d.SetScrapBoostAdResetTime(DateTime.UtcNow.AddMinutes(minutes)));
        Shop();
        Assert.StartsWith(text, Text("ScrapBoostAdButtonCooldown"));
        // The button is interactable only in the row whose cooldown has already ended.
        Assert.Equal(minutes < 0, Interactable("ScrapBoostAdButton"));
    }

    [Theory]
    [InlineData(22, true)]
    [InlineData(23, false)]
    public void TheEnergyAdsNeedThreePointsOfHeadroom(int energy, bool open)
    {
        // With 22 energy the energy ads are open, and with 23 they are closed, both in the shop
        // and in the level panel.
        Restarted(d => d.energyAmount = energy);
        Shop();
        Assert.Equal(open, Interactable("ShopEnergyAdButton"));
        Host.Click("CloseShop");
        Host.Click("PlanetPlayButton");
        Host.Seconds(0.5f);
        Assert.Equal(open, Interactable("NewEnergyButton"));
    }
}
