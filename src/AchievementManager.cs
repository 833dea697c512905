using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps every registered achievement by key. Each change is saved at once, so progress survives a
/// restart. OnAchievementComplete is raised once, when an achievement becomes unlocked.
/// </summary>
public static class AchievementManager
{
    public static event Action<BasicAchievement> OnAchievementComplete;

    private static Dictionary<string, BasicAchievement> achievements = new Dictionary<string, BasicAchievement>();

    /// <summary>
    /// Registering a known key again keeps the same achievement object and reloads its saved state.
    /// </summary>
    public static void RegisterAchievement(AchievementComponent achiComponent)
    {
        BasicAchievement achi;
        if (achievements.TryGetValue(achiComponent.key, out achi))
        {
            achi.SetValues(achiComponent);
        }
        else
        {
            achi = new BasicAchievement(achiComponent);
            achievements.Add(achiComponent.key, achi);
        }
        achi.Load();
    }

    /// <summary>
    /// Returns null for a key that was never registered.
    /// </summary>
    public static BasicAchievement GetAchievement(string key)
    {
        BasicAchievement achi;
        if (key != null && achievements.TryGetValue(key, out achi))
        {
            return achi;
        }
        return null;
    }

    /// <summary>
    /// Adds to a locked achievement's progress; reaching the goal unlocks it. Unlocked ones stay at
    /// their goal.
    /// </summary>
    public static void IncrementAchievement(string key, int amount)
    {
        BasicAchievement achi = GetAchievement(key);
        if (achi == null || !achi.IsLocked)
        {
            return;
        }

        achi.CurrentProgress += amount;
        if (achi.CurrentProgress >= achi.Goal)
        {
            UnlockAchievement(key);
        }
        else
        {
            achi.Save();
        }
    }

    public static void UnlockAchievement(string key)
    {
        BasicAchievement achi = GetAchievement(key);
        if (achi == null || !achi.IsLocked)
        {
            return;
        }

        achi.IsLocked = false;
        achi.CurrentProgress = achi.Goal;
        achi.Save();

        if (s_AnalyticsManager.analyticsManager)
        {
            s_AnalyticsManager.analyticsManager.AchievementAnalytics(AchiAnalyticEvent.AchiCompleted, key);
        }
        if (OnAchievementComplete != null)
        {
            OnAchievementComplete(achi);
        }
    }

    /// <summary>
    /// Unlocks a locked achievement whose stored progress already reaches its goal.
    /// </summary>
    public static void CheckCompletition(string key)
    {
        BasicAchievement achi = GetAchievement(key);
        if (achi != null && achi.IsLocked && achi.CurrentProgress >= achi.Goal)
        {
            UnlockAchievement(key);
        }
    }

    public static void ResetAchievement(string key)
    {
        BasicAchievement achi = GetAchievement(key);
        if (achi == null)
        {
            return;
        }
        achi.ResetValues();
        achi.Save();
    }
}
