/*
 * Counts finished tasks toward achievements: each AddTaskIncrements call adds one to every
 * achievement in the task list, which is built from the keys that start with the configured
 * prefix.
 */
using System.Collections.Generic;
using UnityEngine;

public class s_TaskAchievements : MonoBehaviour {

    public string taskKeyStartsWith;
    public List<AchievementComponent> taskAchievements;
    private string taskAchiKey;

    public void AddTaskIncrements()
    {
        foreach (AchievementComponent achiComponent in taskAchievements)
        {
            taskAchiKey = achiComponent.key;
            AchievementManager.IncrementAchievement(taskAchiKey, 1);
        }
    }

    public void UpdateAchiLists(AchievementHolder achiHolder)
    {
        // The list is rebuilt from the holder on each call, replacing the old one; until the first
        // call, the list set in the inspector is used.
        taskAchievements = new List<AchievementComponent>();
        foreach (AchievementComponent achiComponent in achiHolder.listOfAchievements)
        {
            if (achiComponent.key.StartsWith(taskKeyStartsWith))
            {
                taskAchievements.Add(achiComponent);
            }
        }
    }
}
