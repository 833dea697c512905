using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's list of achievements, kept on s_AchiManager in the inspector.
/// </summary>
[Serializable]
public class AchievementHolder
{
    public List<AchievementComponent> listOfAchievements = new List<AchievementComponent>();

    /// <summary>
    /// Registers every achievement with AchievementManager, which loads its saved state, then lets
    /// the achievement manager fill its category lists and report that achievements are ready.
    /// </summary>
    public void InitializeAchievements()
    {
        foreach (AchievementComponent achi in listOfAchievements)
        {
            AchievementManager.RegisterAchievement(achi);
        }

        if (s_AchiManager.achiManagerSingleton)
        {
            s_AchiManager.achiManagerSingleton.FillAchiLists();
            s_AchiManager.achiManagerSingleton.achisHasBeenInit = true;
        }
    }
}
