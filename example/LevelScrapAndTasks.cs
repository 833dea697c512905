using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Level N's scrap and tasks: scrap pieces on the flight paths between the planets, the scrap counter and multiplier
/// in the level UI, the level's scene info (its scrap reset time) with the reset countdown on the passed panel, a
/// collectible, the level's three tasks (titles in the UI) and the finish / don't-die goal rows.
/// </summary>
public static partial class Scenes
{
    /// <summary>Where the flights of the level's layout pass: start to barren (three pieces), barren to oxygen,
    /// oxygen to the black hole, and the long jump from the start straight to the black hole.</summary>
    static readonly Vector2[] scrapPlaces =
    {
        new(2.2f, 3.0f), new(3.0f, 3.4f), new(3.8f, 3.7f),
        new(4.5f, 5.5f), new(3.7f, 6.4f),
        new(3.0f, 9.4f), new(3.8f, 10.0f),
        new(2.5f, 4.6f), new(5.0f, 7.3f),
    };
    const int ScrapValue = 20;

    /// <summary>Each level's three tasks: type, count rule, goal, reward, and whether it latches during play.</summary>
    static readonly (TaskType type, CountType count, float goal, int reward, bool realTime)[][] levelTaskSets =
    {
        new[]
        {
            (TaskType.jumps, CountType.LessThanOrEqual, 3f, 50, false),
            (TaskType.scrapCollected, CountType.MoreThanOrEqual, 100f, 50, false),
            (TaskType.timeSpentOnLevel, CountType.LessThan, 20f, 50, false),
        },
        new[]
        {
            (TaskType.planetsVisited, CountType.EqualAmount, 2f, 50, false),
            (TaskType.scrapMultiplier, CountType.MoreThanOrEqual, 1.2f, 50, false),
            (TaskType.gravityFieldsHit, CountType.MoreThan, 3f, 50, false),
        },
        new[]
        {
            (TaskType.singleAirtime, CountType.MoreThanOrEqual, 2.5f, 75, true),
            (TaskType.allAirtime, CountType.LessThan, 3.5f, 50, false),
            (TaskType.jumps, CountType.EqualAmount, 1f, 100, false),
        },
    };

    static partial void LevelScrapAndTasks(int n)
    {
        Build.Obj("SceneInfo", null, "SceneInfo").Add<s_SceneController>(s => s.scrapResetTime = 30);
        foreach (var place in scrapPlaces)
        {
            var scrap = Build.Obj("Scrap", null, "Scrap").At(place.x, place.y);
            scrap.Add<SpriteRenderer>();
            scrap.Add<CircleCollider2D>(c => { c.radius = 0.3f; c.isTrigger = true; });
            scrap.Add<s_scrapController>(s => s.scrapValue = ScrapValue);
            scrap.Add<s_ScrapRotate>();
        }
        var collectible = Build.Obj("Collectible").At(4.8f, 10.7f);
        collectible.Add<SpriteRenderer>();
        collectible.Add<CircleCollider2D>(c => { c.radius = 0.3f; c.isTrigger = true; });
        collectible.Add<s_Collectible>(c => c.CollectibleAmount = 1);

        var controller = gameUI.GetComponent<s_GameUIController>();
        var passed = controller.levelPassedPanel;
        gameUI.Add<s_ScrapCounter>(c =>
        {
            c.gameUIController = controller;
            c.collectedScrapText = Build.Tmp("LevelScrapText", gameUI);
            c.totalScrapText = Build.Tmp("TotalScrapText", gameUI);
            c.premiumCurrencyText = Build.Tmp("PremiumText", gameUI);
            c.collectedScrapCounter = Build.Tmp("ScrapEarned", passed);
            c.scrapContScripts = new List<s_scrapController>();
        });
        var multiplierText = Build.Tmp("ScrapMultiplierText", gameUI).gameObject;
        multiplierText.tag = "ScrapMultiplierText";
        multiplierText.Add<Animator>();
        gameUI.Add<s_ScrapMultiplier>(m => { m.multiplierGameobject = multiplierText; m.timeMultiplierIsActive = 3f; });
        // The premium double-scrap bonus the pickups and the multiplier read (off unless bought).
        Build.Obj("DoubleScrap").Add<s_PremiumPowerUp_DoubleScrap>(d => d.multiplierBonus = 1f);

        // The level's scrap resets some minutes after it was collected: the passed panel counts down, as its
        // pop-up animation asks the timer once the panel is shown and refreshes the timer's button, the scrap reset
        // ad.
        var reset = Build.Obj("ScrapReset", passed).Add<s_LevelResetTimer>();
        reset.levelResetText = Build.Tmp("ResetText", reset.gameObject);
        reset.cooldownTimer = Build.Tmp("ResetCountdown", reset.gameObject);
        var resetAd = AdButton(Build.Button("ResetScrapButton", reset.gameObject, null, false), AdType.ScrapResetAd, false);
        reset.resetScrapButton = resetAd.adButton;
        passed.Add<MenuClip>(c => { c.length = 0.5f; c.events.AddListener(reset.SetCounter); c.events.AddListener(resetAd.CheckButtonStatus); });

        LevelTasks(n);
    }

    /// <summary>The task manager with the level's three tasks (it stores the level's entry on the first play), and
    /// the goal rows that turn green when the level is passed (without dying, for the second).</summary>
    static void LevelTasks(int n)
    {
        var manager = Build.Obj("LevelTaskManager").Add<s_LevelTaskManager>(m => m.allTaskCompletedReward = 100);
        var tasks = new List<s_BaseTask>();
        foreach (var t in levelTaskSets[(n - 1) % levelTaskSets.Length])
            tasks.Add(Build.Obj("Task_" + t.type, manager.gameObject).Add<s_BaseTask>(b =>
            {
                b.taskType = t.type;
                b.countType = t.count;
                b.checkpointAmount = t.goal;
                b.scrapAmount = t.reward;
                b.checkInRealTime = t.realTime;
            }));
        manager.levelTasks = tasks.ToArray();

        var goals = Build.Obj("Goals", gameUI);
        Build.Tmp("FinishLabel", Build.Obj("GoalFinish", goals).Add<s_FinishLevelTask>().gameObject, "Finish the level");
        Build.Tmp("NoDeathLabel", Build.Obj("GoalNoDeath", goals).Add<s_DoNotDieTask>().gameObject, "Don't die");
    }
}
