/*
 * Builds two separate achievement setups from one list: a manager object whose holder, category
 * scripts and unlock popup work from the achievements, and the menu's achievement button, panel
 * and one row per achievement. Achievements() creates new AchievementComponent instances on each
 * call, so the manager's holder and the menu's holder hold different objects with the same keys.
 * The category scripts find their entries either by key prefix or as single entries looked up in
 * the manager's holder. The menu panel is filled first and FindAchiObjects is then called on its
 * rows.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The persistent achievement manager (with the game's achievements, the category scripts and the popup that shows
/// an unlock in any scene) and the menu's achievement panel: one row per achievement, a claim button per row, and
/// the exclamation mark on the panel's button while a reward waits.
/// </summary>
public static partial class Scenes
{
    /// <summary>The game's achievements, as the holder lists them in the inspector. The key prefixes sort them into
    /// the category scripts.</summary>
    static AchievementComponent[] Achievements() => new[]
    {
        Achi("jump_10", "Hopper", "Jump 10 times", 10, true, 50, 0),
        Achi("jump_100", "Space frog", "Jump 100 times", 100, true, 200, 5),
        Achi("scrap_col_100", "Collector", "Collect 100 scrap", 100, true, 50, 0),
        Achi("scrap_col_1000", "Hoarder", "Collect 1000 scrap", 1000, true, 0, 10),
        Achi("task_3", "Taskmaster", "Complete 3 tasks", 3, true, 100, 0),
        Achi("lvl_clear_5", "Explorer", "Clear levels 5 times", 5, true, 100, 0),
        Achi("lvl_progress_3", "Pathfinder", "Pass 3 different levels", 3, true, 0, 5),
        Achi("deaths_1", "First of many", "Die once", 1, false, 20, 0),
        Achi("deaths_10", "Nine lives", "Die 10 times", 10, true, 0, 3),
        Achi("pup_use_10", "Gadgeteer", "Use power-ups 10 times", 10, true, 50, 0),
        Achi("pup_unlock_jetpack", "Rocket man", "Unlock the jetpack", 1, false, 50, 0),
        Achi("pup_unlock_orbit", "Grappler", "Unlock the orbit tool", 1, false, 50, 0),
        Achi("chapter_one", "Chapter one", "Finish chapter one", 1, false, 0, 10),
        Achi("toast", "Toast", "Get burned", 1, false, 0, 1),
        Achi("special_infinite_orbit", "Infinite orbit", "Orbit forever", 1, false, 0, 5),
    };

    // Hidden rows stay off until unlocked; a later stage stays off until its previous stage is unlocked.
    static readonly string[] hiddenAchievements = { "chapter_one", "toast", "special_infinite_orbit" };
    /// <summary>
    /// Each pair is (later stage, earlier stage); AchiRow scans every pair, so the "jump_100" row
    /// gets "jump_10" as its previous stage, and a key with no pair gets none.
    /// </summary>
    static readonly (string stage, string previous)[] achievementStages = { ("jump_100", "jump_10"), ("scrap_col_1000", "scrap_col_100"), ("deaths_10", "deaths_1") };

    /// <summary>
    /// Arguments go in the order goal, incremental, scrap, premium; for example "jump_100" becomes
    /// goal 100, incremental, 200 scrap and 5 premium, with an icon sprite named "jump_100_icon".
    /// </summary>
    static AchievementComponent Achi(string key, string name, string description, int goal, bool incremental, int scrap, int premium) =>
        new AchievementComponent
        {
            key = key, name = name, description = description, goal = goal, isIncremental = incremental,
            scrapReward = scrap, premiumReward = premium, icon = new Sprite { name = key + "_icon" }
        };

    /// <summary>The persistent achievement manager; Managers() builds it with the other persistent managers.</summary>
    static void AchiManager()
    {
        var go = Build.Obj("AchiManager");
        var manager = go.Add<s_AchiManager>();
        var holder = manager.achiHolder = new AchievementHolder();
        holder.listOfAchievements.AddRange(Achievements());
        // List.Find returns null when no key matches, so a mistyped key here leaves the receiving
        // field null rather than failing at build time.
        AchievementComponent Get(string key) => holder.listOfAchievements.Find(a => a.key == key);

        // The category scripts all sit on the manager's object and match achievements by key
        // prefix; "jump_" covers both "jump_10" and "jump_100".
        manager.jumpAchis = go.Add<s_JumpAchis>(j => j.jumpKeyStartsWith = "jump_");
        manager.scrapAchis = go.Add<s_ScrapAchivements>(s => { s.colKeyStartsWith = "scrap_col_"; s.spendingKeyStartsWith = "scrap_spend_"; });
        manager.pupAchis = go.Add<s_PupAchievements>(p =>
        {
            p.pupUsageKeyStartsWith = "pup_use_";
            // The jetpack and orbit unlock prefixes are whole keys, so each matches exactly one
            // achievement.
            p.jpUnlockKeyStartsWith = "pup_unlock_jetpack";
            p.otUnlockKeyStartsWith = "pup_unlock_orbit";
        });
        manager.taskAchis = go.Add<s_TaskAchievements>(t => t.taskKeyStartsWith = "task_");
        manager.progressAchis = go.Add<s_ProgressAchievements>(p =>
        {
            // Get returns the entry held in the manager's holder, so this script and the holder
            // share one AchievementComponent object.
            p.chapterOneAchi = Get("chapter_one");
            p.lvlProgressKeyStartsWith = "lvl_progress_";
            p.lvlClearKeyStartsWith = "lvl_clear_";
        });
        manager.deathAchis = go.Add<s_DeathAchievements>(d => { d.deathCountKeyStartsWith = "deaths_"; d.toastAchievement = Get("toast"); });
        manager.specialAchis = go.Add<s_SpecialAchis>(s => s.infiniteOrbitAchi = Get("special_infinite_orbit"));

        // The popup is part of the persistent object, so an achievement reached in a level shows too.
        var canvas = Build.Obj("AchiPopUpCanvas", go);
        canvas.Add<Canvas>();
        canvas.Add<s_AchiPopUp>(p =>
        {
            p.disableSpeed = 0.5f;
            // The CanvasGroup is added to the popup canvas inside the set-up delegate, so the
            // popup's field and the component are set in one step.
            p.canvasGroup = canvas.Add<CanvasGroup>();
            p.achiPopUpPanel = Build.Obj("AchiPopUp", canvas, null, false);
            p.achiTitleText = Build.Tmp("AchiPopUpTitle", p.achiPopUpPanel);
            p.achiDescText = Build.Tmp("AchiPopUpDesc", p.achiPopUpPanel);
            p.achiIcon = Build.Obj("AchiPopUpIcon", p.achiPopUpPanel).Add<Image>();
        });
    }

    /// <summary>The achievement button with its exclamation mark, and the panel it opens (closed by its close animation).</summary>
    static partial void MenuAchievements()
    {
        var menu = Build.Obj("AchievementMenu", menuCanvas).Add<s_AchievementMenu>();
        var button = Build.Button("AchievementButton", menu.gameObject, menu.ToggleAchiPanel);
        menu.exclamationMark = Build.Obj("AchiExclamation", button.gameObject, null, false);

        var panel = menu.achiPanel = Build.Obj("AchievementPanel", menu.gameObject, null, false);
        // The panel is stretched from the origin to the full screen width and height.
        Host.CoverScreen(panel, 0, 0, Host.ScreenWidth, Host.ScreenHeight);
        panel.Add<Animator>();
        menu.achievmentPanel = panel.Add<s_UIAnimationController>(u => { u.openTrigger = "Open"; u.closeTrigger = "Close"; u.uiElement = panel; });
        // The close clip runs for 0.3 seconds on the "Close" trigger and then deactivates the
        // panel.
        panel.Add<MenuClip>(c => { c.parameter = "Close"; c.length = 0.3f; c.deactivatesObject = true; });
        Build.Button("CloseAchievements", panel, menu.ToggleAchiPanel);

        var content = menu.achiPanelContent = Build.Obj("AchiContent", panel);
        // This holder is built from a fresh Achievements() call, so the rows' previous-stage
        // references point into it and not into the manager's holder.
        var holder = new AchievementHolder();
        holder.listOfAchievements.AddRange(Achievements());
        foreach (var achi in holder.listOfAchievements)
            AchiRow(content, achi, holder);
        // Called only once every row sits under the content object.
        menu.FindAchiObjects();
    }

    static void AchiRow(GameObject content, AchievementComponent achi, AchievementHolder holder)
    {
        var go = Build.Obj("Achi_" + achi.key, content);
        go.Add<Animator>();
        var row = go.Add<s_AchiMenuObject>();
        row.achiKey = achi.key;
        row.achiTitle = achi.name;
        row.achiDesc = achi.description;
        // Array.IndexOf returns -1 for a key that is not in the list, so only the three listed
        // keys become hidden rows.
        row.isHidden = System.Array.IndexOf(hiddenAchievements, achi.key) >= 0;
        row.isIncremental = achi.isIncremental;
        row.goal = achi.goal;
        row.scrapReward = achi.scrapReward;
        row.premiumReward = achi.premiumReward;
        row.unlockedImage = new Sprite { name = achi.key + "_unlocked" };
        row.lockedImage = new Sprite { name = achi.key + "_locked" };
        // The loop does not stop at the first match; a key listed as a stage twice would keep the
        // last match's previous stage.
        foreach (var (stage, previous) in achievementStages)
            if (stage == achi.key)
            {
                row.hasPreviousStage = true;
                row.previousStage = holder.listOfAchievements.Find(a => a.key == previous);
            }

        row.achiTitleText = Build.Tmp("Title", go, achi.name);
        row.achiDescText = Build.Tmp("Description", go, achi.description);
        row.achiIcon = Build.Obj("Icon", go).Add<Image>();
        row.scrapRewardObject = Build.Obj("ScrapReward", go);
        // The label is built from the raw number, so an achievement without scrap still shows "0
        // scrap", for example "scrap_col_1000".
        row.scrapRewardText = Build.Tmp("ScrapRewardText", row.scrapRewardObject, achi.scrapReward + " scrap");
        row.premiumRewardObject = Build.Obj("PremiumReward", go);
        row.premiumRewardText = Build.Tmp("PremiumRewardText", row.premiumRewardObject, achi.premiumReward + " premium");
        row.progressPanel = Build.Obj("Progress", go, null, false);
        row.progressSlider = row.progressPanel.Add<Slider>();
        row.progressSliderValues = Build.Tmp("ProgressValues", row.progressPanel);
        // The claim also refreshes the menu's currency counters; the reward animation ends by filling the icon.
        var claim = Build.Button("Claim_" + achi.key, go, row.ClaimAchiReward, false);
        // Listeners run in the order they were added, so the reward is claimed before the shop
        // controller refreshes its counters.
        claim.onClick.AddListener(shopController.UpdateGUI);
        row.claimButton = claim.gameObject;
        go.Add<MenuClip>(c => { c.parameter = "PlayReward"; c.length = 0.5f; c.events.AddListener(row.SetFill); });
    }
}
