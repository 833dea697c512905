using System;
using UnityEngine;

/// <summary>
/// One achievement as set up in the inspector. The holder registers it with AchievementManager,
/// which keeps its progress, lock and claimed state under the same key.
/// </summary>
[Serializable]
public class AchievementComponent
{
    public string key;
    public string name;
    public string description;
    public int goal = 1;
    public Sprite icon;
    public bool isIncremental;
    [Header("Reward")]
    public int scrapReward;
    public int premiumReward;

    /// <summary>
    /// An achievement the manager does not know counts as locked.
    /// </summary>
    public bool Islocked()
    {
        BasicAchievement achi = AchievementManager.GetAchievement(key);
        if (achi == null)
        {
            return true;
        }
        return achi.IsLocked;
    }
}
