/*
 * Tests the main menu's level map: panning the camera, tapping planets to walk the menu player and
 * open a level panel, unlocking with scrap, skipping with premium currency, and energy spent on
 * play and regained over time. Player edits PlayerData.current, saves it and boots again from the
 * same save path, so the menu starts from that save. Reloaded instead reloads scene 0 and changes
 * objects as the scene loads. Taps are given in screen pixels, converted from world positions
 * through Camera.main.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The level map: choosing, unlocking and playing levels, and energy.</summary>
public class MenuMapTests
{
    /// <summary>A player whose save was changed by set, started again from the menu.</summary>
    static void Player(Action<PlayerData> set)
    {
        // BootToMenu returns the save's path, which Boot reads back once the change has been
        // written.
        string path = World.BootToMenu();
        set(PlayerData.current);
        // Saving first is what lets the change reach the menu after the reboot.
        SaveLoadData.Save();
        World.Boot(path);
    }

    static s_MenuLevelPlanet Planet(int n) => World.Get<s_MenuLevelPlanet>("Level " + n);
    static string Text(string name) => World.Get<TextMeshProUGUI>(name).text;
    static Vector3 MenuPlayer => World.Find("MenuPlayer").transform.position;

    static void TapPlanet(int n)
    {
        // World positions go through the camera to screen pixels, so the tap lands on the planet
        // wherever the map is panned.
        Vector3 p = Camera.main.WorldToScreenPoint(Planet(n).transform.position);
        Device.Tap(p.x, p.y);
        // Two seconds let the menu player walk to the planet before On is checked.
        Host.Seconds(2);
    }

    /// <summary>
    /// The menu player stands 1.15 units above a planet's centre; being within 0.01 of that point
    /// counts as being on that planet.
    /// </summary>
    static bool On(int n) => Vector2.Distance(MenuPlayer, Planet(n).transform.position + Vector3.up * 1.15f) < 0.01f;

    [Fact]
    public void APanMovesTheMapAndStopsAtThePlanetsArea()
    {
        World.BootToMenu();
        var camera = Camera.main.transform;
        float x = camera.position.x;
        Device.Pan(200, 0);                             // the map follows the fingers
        Assert.True(camera.position.x < x - 0.1f);
        // Five large pans push the camera past the planets' area, and it stops at the corner (-2,
        // -3.4).
        for (int i = 0; i < 5; i++) Device.Pan(400, 400);
        Assert.Equal(new Vector2(-2f, -3.4f), (Vector2)camera.position);
    }

    /// <summary>The menu loaded again with set applied to its objects before their Start.</summary>
    static void Reloaded(Action set)
    {
        World.BootToMenu();
        // The handler runs when the scene loads, before the menu objects' Start, so set can change
        // fields that Start reads.
        Host.SceneLoaded += _ => set();
        // Build index 0 is the menu scene.
        SceneManager.LoadScene(0);
        Host.Frames(5);
    }

    [Fact]
    public void WithoutAnAssignedPlayerTheMapFindsItByItsTag()
    {
        // With playerTransform cleared, the map still places the menu player on planet 1.
        Reloaded(() => World.Get<s_LevelSelection>("LevelSelection").playerTransform = null);
        Assert.True(On(1));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheLastPlanetDrawsNoLineAndTheOthersStillSetUp()
    {
        // Planet 7 is the last one, so with drawLine set it has no next planet to draw to, yet
        // planet 1 must still be set up.
        Reloaded(() => Planet(7).drawLine = true);
        Assert.True(Planet(1).isUnlocked);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheLineToTheNextPlanetLeavesTheMapTappableWhenThePlayerIsOnItAlready()
    {
        Player(d =>
        {
            // With level 1 passed and last visited, the player already stands on planet 1, where
            // the line to planet 2 starts.
            d.SetHighestLevelPassed(1);
            d.SetLastLevelToVisit(1);
        });
        Host.Seconds(2);
        // The TransparentScreen is off once the line is drawn, so the next tap reaches the map.
        Assert.False(World.Find("TransparentScreen").activeSelf);
        TapPlanet(1);
        Assert.True(On(1));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TappingAPlanetMovesThePlayerAndOpensItsPanelUnlessLockedOrUnderUI()
    {
        Player(d =>
        {
            d.SetHighestLevelPassed(1);
            d.SetHighestLevelOpenedWithAnimation(1);
            // Three tasks for level 1; the second one's description is what Task2 shows later.
            var tasks = new[] { new Task(0, "Jump 3 times", 50, TaskType.jumps, CountType.LessThanOrEqual),
                new Task(1, "Collect scrap", 50, TaskType.scrapCollected, CountType.MoreThan),
                new Task(2, "Be quick", 50, TaskType.timeSpentOnLevel, CountType.LessThan) };
            var level = new Level(1, "Level1", tasks);
            level.SetBestTime(75.25f);
            level.SetBestJumpCount(4);
            d.AddLevel(level);
        });
        Assert.True(On(1));

        TapPlanet(3);                                   // locked: bought with scrap only
        Assert.True(On(1));
        Assert.False(World.Find("LevelCanvas").activeSelf);

        // Planet 2 is open because level 1 was passed; it has no saved Level, so its first task
        // reads ???.
        TapPlanet(2);
        Assert.True(On(2));
        Assert.Equal("Level 2", Text("LevelName"));
        Assert.Equal("???", Text("Task1"));

        TapPlanet(1);                                   // the level panel covers planet 1
        Assert.True(On(2));

        // Closing the panel frees the map, and planet 1 then shows its saved level.
        Host.Click("NewCloseButton");
        Host.Seconds(0.5f);
        TapPlanet(1);
        Assert.True(On(1));
        Assert.Equal("Level 1", Text("LevelName"));
        Assert.Equal("Collect scrap", Text("Task2"));
        // 75.25 s is shown as minutes, seconds and milliseconds: 1:15:250.
        Assert.Equal("1:15:250", Text("BestTime"));
        Assert.Equal("4", Text("BestJumps"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void UnlockingTheScrapPlanetChargesItsPriceOnce()
    {
        Player(d =>
        {
            d.SetHighestLevelPassed(2);
            d.SetHighestLevelOpenedWithAnimation(2);
            // 150 scrap with level 2 passed; after the unlock 50 are left, so the price is 100.
            d.AddScrapPoints(150);
        });
        Assert.False(Planet(3).isUnlocked);

        Assert.True(Host.Click("UnlockButton"));
        Host.Frame();
        // A second click fails, so the price is taken only once.
        Assert.False(Host.Click("UnlockButton"));
        Assert.Equal(50, PlayerData.current.GetCurrentScrapAmount());
        Assert.Equal("50", Text("ScrapText"));
        Assert.True(Planet(3).isUnlocked);
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(1, true)]
    public void SkippingALevelTakesOnePremiumAndNeedsIt(int premium, bool skips)
    {
        Player(d =>
        {
            d.AddPremiumCurrency(premium);
            // Level 1's tasks are built with zero for their type and count enums.
            d.AddLevel(new Level(1, "Level1", new[] { new Task(0, "a", 1, 0, 0), new Task(1, "b", 1, 0, 0), new Task(2, "c", 1, 0, 0) }));
        });
        // Both cases open the planet panel and show the skip button; only the player with one
        // premium can use it.
        Host.Click("PlanetPlayButton");
        Host.Seconds(0.5f);
        Assert.True(World.Find("SkipLevelButton").activeInHierarchy);

        Assert.Equal(skips, Host.Click("SkipLevelButton"));
        Host.Frames(5);
        // Premium ends at zero in both cases: the skip spends the one premium the player had, and
        // the other player never had any.
        Assert.Equal(0, PlayerData.current.GetCurrentPremiumCurrencyAmount());
        // A skip marks level 1 as passed and unlocks planet 2.
        Assert.Equal(skips ? 1 : 0, PlayerData.current.GetHighestLevelPassed());
        Assert.Equal(skips, Planet(2).isUnlocked);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void PlaySpendsTheLevelsEnergyAndLoadsIt()
    {
        World.BootToMenu();
        Host.Click("PlanetPlayButton");
        Host.Seconds(0.5f);

        // Play loads build index 1, Level1, and leaves 20 energy.
        Assert.True(Host.Click("NewPlayButton"));
        Host.Frame();
        Assert.Equal(20, PlayerData.current.energyAmount);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void WithTooLittleEnergyThePlayButtonsAreNotInteractable()
    {
        Player(d =>
        {
            // 4 energy with the regen time set to now: neither play button can be pressed, and the
            // menu scene stays loaded.
            d.energyAmount = 4;
            d.SetEnergyRegenTime(DateTime.UtcNow);
        });
        Host.Click("PlanetPlayButton");
        Host.Seconds(0.5f);

        Assert.False(World.Get<Button>("NewPlayButton").interactable);
        Assert.False(World.Get<Button>("PlayButton").interactable);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EnergyComesBackOneBatchPerRegenTimeAcrossARestart()
    {
        Player(d =>
        {
            d.energyAmount = 10;
            // 10 energy with the last regen 25 minutes ago: the rise to 20 is two batches of 5.
            // The third batch is due 5 minutes on, which the timer shows as 04: after the seconds
            // waited.
            d.SetEnergyRegenTime(DateTime.UtcNow.AddMinutes(-25));
        });
        Host.Seconds(3);                                // two batches were due, the third is in 5 minutes
        Assert.Equal(20, PlayerData.current.energyAmount);
        Assert.Equal("20/25", Text("EnergyCounter"));
        Assert.StartsWith("04:", Text("EnergyTimer"));
    }

    [Fact]
    public void EnergyStopsAtTheCap()
    {
        Player(d =>
        {
            d.energyAmount = 20;
            // 100 minutes would give far more than the 5 still missing, but energy stops at the
            // cap of 25 and the timer text is empty.
            d.SetEnergyRegenTime(DateTime.UtcNow.AddMinutes(-100));
        });
        Host.Seconds(3);
        Assert.Equal(25, PlayerData.current.energyAmount);
        Assert.Equal("", Text("EnergyTimer"));
    }

    [Theory]
    [InlineData(1, false)]
    [InlineData(2, true)]
    public void TheScrapUnlockButtonWorksOnlyAfterThePreviousLevel(int passed, bool interactable)
    {
        Player(d =>
        {
            // With only level 1 passed, the unlock canvas shows but its button cannot be pressed;
            // with level 2 passed, it can.
            d.SetHighestLevelPassed(passed);
            d.SetHighestLevelOpenedWithAnimation(passed);
        });
        Assert.True(World.Find("UnlockCanvas").activeSelf);
        Assert.Equal(interactable, World.Get<Button>("UnlockButton").interactable);
    }
}
