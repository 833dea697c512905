/*
 * Plays level 1, and level 3 for a real-time task, through drags, clicks and frames, then checks
 * the game's state. It covers scrap pickup and its multiplier, banking scrap on a pass or a fail,
 * the reset countdown and the reset ad, task completion and payment, achievement progress, popups
 * and claims, and the low-oxygen animation. The helpers at the top wrap shared singletons
 * (PlayerData.current, the level task manager, the achievement manager) and count analytics
 * events, so each test reads as a play script followed by assertions. Each test starts a fresh
 * play or boot before it reads state, and most end by asserting that the host logged no
 * exceptions.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Scrap in a level, the level's three tasks, and the achievements with their menu.</summary>
public class ScrapTasksAchievementTests
{
    // Drags in screen px that the level's layout answers (the jump goes the other way).
    static readonly Vector2 ToBarren = new(-92, -92), ToOxygen = new(113, -113), ToBlackHole = new(-113, -65),
        BarrenOut = new(100, -173), Hop = new(0, -80);

    static PlayerData Data => PlayerData.current;
    static int Scrap => Data.GetCurrentScrapAmount();
    /// <summary>
    /// The live task array of the current level; writing into it, as the empty-slot test does,
    /// changes what the pass evaluates.
    /// </summary>
    static s_BaseTask[] Tasks => s_LevelTaskManager.instance.levelTasks;
    static BasicAchievement Achi(string key) => AchievementManager.GetAchievement(key);
    static string Text(string name) => World.Get<TMPro.TextMeshProUGUI>(name).text;
    /// <summary>
    /// Counts the analytics events with this name whose data holds the key with a matching value.
    /// The values are compared as strings, so an int such as 149 or an enum such as AchiClaimed
    /// matches whatever type the event stored.
    /// </summary>
    static int Sent(string name, string key, object value) =>
        Analytics.events.Count(e => e.name == name && e.eventData.TryGetValue(key, out var v) && v.ToString() == value.ToString());

    /// <summary>Goes to level n as the map's play button does, and waits out the start zoom.</summary>
    static void Play(int n, string path = null) => World.PlayLevel(n, path);

    /// <summary>
    /// The seconds are how long the host keeps running after the drag, so long flights such as the
    /// black-hole finish are given 12 s to land and play out.
    /// </summary>
    static void Jump(Vector2 drag, float seconds = 2.5f) => World.Jump(drag, seconds);

    /// <summary>Three jumps to the black hole, and the passed panel's counting.</summary>
    static void PassInThreeJumps()
    {
        Jump(ToBarren);
        Jump(ToOxygen);
        // The 12 s wait covers the flight into the black hole and the passed panel's count-up, so
        // the assertions that follow see the banked totals.
        Jump(ToBlackHole, 12);
    }

    static void Retry()
    {
        Host.Click("RetryButton");
        // The wait lets the reloaded level settle before the next Jump starts from it.
        Host.Seconds(3);
    }

    [Fact]
    public void ScrapIsCollectedOnceWithAMultiplierAndThePassBanksItUntilTheResetCountdownOrTheResetAd()
    {
        Play(1);
        var counter = World.Get<s_ScrapCounter>("GameUI");
        var multiplier = World.Get<s_ScrapMultiplier>("GameUI");
        Jump(ToBarren, 1);                              // three pieces in one flight: 20, then x1.05, x1.1
        // Worked: 20 + 20×1.05 + 20×1.1 = 20 + 21 + 22 = 63.
        Assert.Equal(63, counter.scrapCollected);
        // Level 1 places nine pieces (see the count after the reset ad), so three pickups leave
        // six, and a collected piece is not respawned.
        Assert.Equal(6, Object.FindObjectsOfType(typeof(s_scrapController)).Length);
        // The label already shows the next factor, x1.15, for a further quick pickup.
        Assert.Equal("Good!\nx1.15", Text("ScrapMultiplierText"));
        Host.Seconds(3.5f);                             // 3 s without a pickup: back to x1
        Assert.Equal(1f, multiplier.scrapMultiplier);
        Assert.Equal("", Text("ScrapMultiplierText"));

        Jump(ToOxygen);
        Jump(ToBlackHole, 12);
        Assert.Equal(149, counter.currentCollected);    // 63 + 20 + 21 + 22 + 23
        Assert.Equal("+149", Text("ScrapEarned"));
        // 149 + 3×50 + 100 = 399 in the wallet after the first pass.
        Assert.Equal(149 + 3 * 50 + 100, Scrap);        // the level's scrap, the tasks and all tasks
        // Exactly one LevelScrap event carries the 149 total, so the pass reports the level's
        // scrap once, not once per piece.
        Assert.Equal(1, Sent("ScrapSource:LevelScrap", "Amount", 149));
        Assert.Equal("Level resets in:", Text("ResetText"));
        // The countdown reads one second under 30:00.
        Assert.Equal("29:59", Text("ResetCountdown"));
        Assert.True(World.Find("ResetScrapButton").activeSelf);

        // During the countdown the level's scrap stays collected; the reset ad brings it back for the next play.
        Retry();
        // While the countdown runs, the retried level spawns no scrap at all.
        Assert.Empty(Object.FindObjectsOfType(typeof(s_scrapController)));
        PassInThreeJumps();
        Assert.StartsWith("29:", Text("ResetCountdown"));
        // The click succeeding shows that the reset button is active during the countdown.
        Assert.True(Host.Click("ResetScrapButton"));
        Assert.Equal("Scrap has been reset", Text("ResetText"));
        Retry();
        // After the reset ad, all nine pieces are back.
        Assert.Equal(9, Object.FindObjectsOfType(typeof(s_scrapController)).Length);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AFailBanksTheScrapCollectedSoFar()
    {
        Play(1);
        Jump(ToBarren);
        Jump(BarrenOut, 6);
        Assert.Equal(GameState.FailedLevel, s_GameController.gameControllerSingleton.CurrentGameState());
        Assert.Equal(63 + 72, Scrap);                   // three more pieces on the way out
        // The fail banks 135, and the ScrapEarned label shows that same total.
        Assert.Equal("+135", Text("ScrapEarned"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void PassingCompletesTheTasksWhoseRuleHoldsPaysEachOnceAndTheMapShowsThem()
    {
        Play(1);
        // The start panel lists the three tasks in slot order, each with its 50-scrap reward.
        Assert.Equal(new[] { "Clear within 3 jumps (50)", "Collect 100 scrap (50)", "Clear in 20 seconds (50)" },
            new[] { Text("Task0"), Text("Task1"), Text("Task2") });
        Jump(Hop);                                      // four jumps: not within 3
        PassInThreeJumps();
        Level level = Data.ReturnLevelByID(1);
        // level.IsTaskCompleted is used as a selector over slots 0 to 2: slot 0 fails (four
        // jumps), while slots 1 and 2 hold.
        Assert.Equal(new[] { false, true, true }, Enumerable.Range(0, 3).Select(level.IsTaskCompleted));
        Assert.Equal(Color.green, World.Get<TMPro.TextMeshProUGUI>("Task1").color);
        Assert.Equal(Color.green, World.Get<TMPro.TextMeshProUGUI>("FinishLabel").color);
        // 100 is two task rewards of 50; there is no all-tasks bonus, because slot 0 is still
        // open.
        Assert.Equal(World.Get<s_ScrapCounter>("GameUI").currentCollected + 100, Scrap);
        Assert.False(level.GetAllTaskCompletedStatus());

        // Three jumps: the first task too, then nothing new (the level's scrap stays collected during its countdown).
        for (int run = 0; run < 2; run++)
        {
            int before = Scrap;
            Retry();
            PassInThreeJumps();
            // Run 0 expects +150 (task 0's 50 plus the 100 bonus), and run 1 expects +0, so each
            // task and the bonus pay only once.
            Assert.Equal(before + (run == 0 ? 50 + 100 : 0), Scrap);
        }
        // One task point per completed task, three after all the runs.
        Assert.Equal(3, Data.GetTotalTaskPoints());
        Assert.True(level.GetAllTaskCompletedStatus());
        // Three Task payouts in analytics, one per task, with none repeated on the second retry.
        Assert.Equal(3, Sent("ScrapSource:Task", "Amount", 50));
        Assert.Equal(3, Analytics.events.Count(e => e.name == "Level_1" && e.eventData.ContainsKey("Task")));

        Host.Click("MapButton");
        Host.Seconds(3);
        Host.Click("NewCloseButton");
        Host.Seconds(1);
        // Converts the planet's world position to screen pixels, so Device.Tap lands on it as a
        // finger would.
        Vector3 p = Camera.main.WorldToScreenPoint(World.Find("Level 1").transform.position);
        Device.Tap(p.x, p.y);
        Host.Seconds(2);
        // Every medal of the level's map planet is white once all three tasks are done.
        Assert.All(World.Get<s_MenuLevelPlanet>("Level 1").medals, m => Assert.Equal(Color.white, m.color));
        // On the map, the Task1 label holds the level's first task, at full opacity as checked
        // next.
        Assert.Equal("Clear within 3 jumps (50)", Text("Task1"));
        Assert.Equal(1f, World.Get<TMPro.TextMeshProUGUI>("Task1").color.a);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AnEmptyTaskSlotLeavesTheOtherTasksToBeCompletedAndPaid()
    {
        Play(1);
        // Emptying slot 1 after the level starts leaves a null entry for the pass to skip.
        Tasks[1] = null;
        PassInThreeJumps();
        Level level = Data.ReturnLevelByID(1);
        Assert.Equal(new[] { true, false, true }, Enumerable.Range(0, 3).Select(level.IsTaskCompleted));
        // 2 × 50 is paid, once for each of the two remaining tasks.
        Assert.Equal(World.Get<s_ScrapCounter>("GameUI").currentCollected + 2 * 50, Scrap);
        Assert.False(level.GetAllTaskCompletedStatus());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ATaskRewardIsPaidWithNoCounterListening()
    {
        World.BootToMenu();
        // A bare task outside any level still pays its 50 scrap into PlayerData.
        new GameObject("Task").AddComponent<s_BaseTask>().GiveTaskReward();
        Assert.Equal(50, Scrap);
    }

    [Fact]
    public void AfterAFailARetryPassedWithoutDyingMeetsTheNoDeathGoal()
    {
        Play(1);
        Jump(ToBarren);
        Jump(BarrenOut, 6);
        Retry();
        PassInThreeJumps();
        // The no-death goal judges only the retried run, not the failed one before it.
        Assert.Equal(Color.green, World.Get<TMPro.TextMeshProUGUI>("NoDeathLabel").color);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void PlayAdvancesTheAchievementsAndAGoalUnlocksOnceWithItsPopup()
    {
        Play(1);
        Jump(ToBarren);
        Jump(ToOxygen);
        Jump(ToBlackHole, 5);
        // Host.Show yields "name: text", and the part after ": " is the popup's message.
        Assert.Equal("Taskmaster | Complete 3 tasks", Host.Show("AchiPopUp").Split(": ")[1]);
        Assert.Equal(3, Achi("jump_10").CurrentProgress);
        Assert.False(Achi("scrap_col_100").IsLocked);
        // scrap_col_1000 counts the scrap collected in this run.
        Assert.Equal(161, Achi("scrap_col_1000").CurrentProgress);
        Assert.False(Achi("task_3").IsLocked);
        Assert.Equal(1, Achi("lvl_clear_5").CurrentProgress);
        Assert.Equal(1, Achi("lvl_progress_3").CurrentProgress);

        Retry();
        Jump(ToBarren);
        Jump(BarrenOut, 6);
        Assert.False(Achi("deaths_1").IsLocked);
        Assert.Equal(1, Achi("deaths_10").CurrentProgress);
        // Still 1 after the failed retry, so a fail does not advance lvl_progress_3.
        Assert.Equal(1, Achi("lvl_progress_3").CurrentProgress);
        // Each unlock is reported once, although play went on after it.
        Assert.Equal(1, Sent("Achievement", "Key", "scrap_col_100"));
        Assert.Equal(1, Sent("Achievement", "Key", "deaths_1"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheMenuRowsShowProgressAClaimPaysOnceAndTheMarkFollowsUnclaimedRewards()
    {
        // BootToMenu returns the save path that later boots reuse to load the same data.
        string path = World.BootToMenu();
        AchievementManager.IncrementAchievement("jump_10", 4);
        AchievementManager.IncrementAchievement("deaths_1", 1);
        AchievementManager.IncrementAchievement("task_3", 3);
        World.Boot(path);                               // progress is kept over a restart
        Assert.True(World.Find("AchiExclamation").activeSelf);
        Host.Click("AchievementButton");
        Host.Frame();
        // jump_10 shows the 4 increments out of 10.
        Assert.Equal("4/10", Text("ProgressValues"));
        Assert.False(World.Find("Achi_jump_100").activeSelf);   // its first stage is still locked
        Assert.False(World.Find("Achi_toast").activeSelf);      // hidden while locked

        Host.Click("Claim_deaths_1");
        // deaths_1's claim pays 20.
        Assert.Equal(20, Scrap);
        Assert.False(World.Find("Claim_deaths_1").activeSelf);
        // The mark stays up while task_3's reward is still unclaimed.
        Assert.True(World.Find("AchiExclamation").activeSelf);
        Host.Click("Claim_task_3");
        // task_3's claim adds 100, so the wallet holds 20 + 100 = 120, and the menu label follows
        // it.
        Assert.Equal(120, Scrap);
        Assert.Equal("120", Text("ScrapText"));
        Assert.False(World.Find("AchiExclamation").activeSelf);
        // A second claim on the same achievement fails, because its button is gone.
        Assert.False(Host.Click("Claim_task_3"));
        // Two claim events, one for each achievement claimed.
        Assert.Equal(2, Sent("Achievement", "State", AchiAnalyticEvent.AchiClaimed));
        Assert.Equal(1, Sent("ScrapSource:AchiReward", "Amount", 100));

        // After the reboot, the wallet, the claim and the hidden mark all persist.
        World.Boot(path);
        Assert.Equal(120, Scrap);
        Assert.True(Achi("task_3").IsRewardClaimed);
        Assert.False(World.Find("AchiExclamation").activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void EachCountTypeHoldsAtTheEndAndInRealTime()
    {
        Play(1);
        // Each type is tried on both sides of its boundary, with 3 as the second argument: for
        // example, MoreThan holds for 4 but not for 3, and LessThan holds for 2 but not for 3.
        var cases = new (CountType type, float amount, bool holds)[]
        {
            (CountType.EqualAmount, 3, true), (CountType.EqualAmount, 4, false),
            (CountType.MoreThan, 4, true), (CountType.MoreThan, 3, false),
            (CountType.LessThan, 2, true), (CountType.LessThan, 3, false),
            (CountType.MoreThanOrEqual, 3, true), (CountType.MoreThanOrEqual, 2, false),
            (CountType.LessThanOrEqual, 3, true), (CountType.LessThanOrEqual, 4, false),
        };
        foreach (var (type, amount, holds) in cases)
        {
            var task = new GameObject("Rule").AddComponent<s_BaseTask>();
            // The task is tied to the level's manager, as a task in the level would be.
            task.SetTaskManager(s_LevelTaskManager.instance);
            task.countType = type;
            task.CheckCompletionInRealTime(amount, 3);
            task.CheckCompletion(amount, 3);
            // The real-time check and the end-of-level check must agree in every case.
            Assert.Equal((holds, holds), (task.completedInRealTime, task.isCompleted));
        }
    }

    [Fact]
    public void ARealTimeTaskLatchesInFlightAndALoadedCheckpointRestoresTheLatch()
    {
        Play(3);
        var airtime = Tasks[0];                         // a single flight of 2.5 s, checked in real time
        Jump(ToBarren);
        // The short hop to the barren planet is too brief to latch it.
        Assert.False(airtime.completedInRealTime);
        Jump(BarrenOut, 6);                             // a long flight out: latched, then the level fails
        // The latch stays set, even though the level then fails.
        Assert.True(airtime.completedInRealTime);
        Host.Click("ContinueButton");
        Host.Frames(2);
        // Loading the checkpoint saved at the barren planet clears the latch, which was set after
        // that save.
        Assert.False(airtime.completedInRealTime);      // back to the barren planet's saved checkpoint
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void OxygenRefilledInFlightEndsTheLowOxygenLook()
    {
        Play(1);
        Jump(ToBarren);
        var oxygen = World.Get<s_OxygenMeter>("Player");
        var look = World.Find("Player").GetComponentInChildren<s_PlayerAnimation>();
        while (oxygen.currentOxygenAmount > 8) Host.Frame();
        Jump(ToOxygen, 0.3f);
        // 0.3 s into the flight, the low-oxygen look still plays.
        Assert.True(look.CurrentAnimIsName("low oxygen2"));
        while (oxygen.currentOxygenAmount < 10.2f) Host.Frame();
        // One more frame after the refill reaches 10.2 lets the animator switch to flying.
        Host.Frame();
        Assert.True(look.CurrentAnimIsName("flying"));
    }
}
