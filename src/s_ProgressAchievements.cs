/*
 * Tracks three kinds of progress achievement. Level-clear achievements go up by one on each
 * PassedLevel state change. Level-progress achievements go up only when AddLvlProgressIncrements
 * is called, which the manager's LevelCompleted does. ChapterCompleted unlocks the single chapter
 * achievement. Both key-prefix lists are rebuilt from the holder passed to UpdateAchiLists.
 */
using System.Collections.Generic;
using UnityEngine;

public class s_ProgressAchievements : MonoBehaviour
{
    [Header("Chapter progress")]
    public AchievementComponent chapterOneAchi;
    [Header("Level progress")]
    public string lvlProgressKeyStartsWith;
    public List<AchievementComponent> lvlProgressAchievements;
    private string lvlProgressAchiKey;
    [Header("Level clears")]
    public string lvlClearKeyStartsWith;
    public List<AchievementComponent> lvlClearAchievements;
    private string lvlClearAchiKey;
    AchievementHolder achiHolder;
    int currentHighestLvl = 0;
    private void OnEnable()
    {
        s_GameController.OnStateChange += OnStateChange;
    }
    private void OnDisable()
    {
        s_GameController.OnStateChange -= OnStateChange;
    }

    void OnStateChange(GameState newState)
    {
        if (newState == GameState.PassedLevel)
        {
            AddLvlCompletedIncrements();
        }
    }

    public void AddLvlProgressIncrements()
    {
        foreach (AchievementComponent achi in lvlProgressAchievements)
        {
            lvlProgressAchiKey = achi.key;
            AchievementManager.IncrementAchievement(lvlProgressAchiKey, 1);
        }

    }
    public void AddLvlCompletedIncrements()
    {
        foreach (AchievementComponent achi in lvlClearAchievements)
        {
            lvlClearAchiKey = achi.key;
            AchievementManager.IncrementAchievement(lvlClearAchiKey, 1);
        }
    }

    public void ChapterCompleted()
    {
        // Whichever chapter is reported, only chapterOneAchi is unlocked.
        AchievementManager.UnlockAchievement(chapterOneAchi.key);
    }

    public void UpdateAchiLists(AchievementHolder holder)
    {
        // Both lists are filtered from the same holder. A key matching both prefixes lands in both
        // lists, so it receives both kinds of increment.
        achiHolder = holder;
        UpdateLvlClearsAchiLists();
        UpdateLvlProgressAchiLists();
    }
    public void UpdateLvlClearsAchiLists()
    {
        lvlClearAchievements = new List<AchievementComponent>();
        foreach (AchievementComponent achi in achiHolder.listOfAchievements)
        {
            if (achi.key.StartsWith(lvlClearKeyStartsWith))
            {
                lvlClearAchievements.Add(achi);
            }
        }
    }
    public void UpdateLvlProgressAchiLists()
    {
        lvlProgressAchievements = new List<AchievementComponent>();
        foreach (AchievementComponent achi in achiHolder.listOfAchievements)
        {
            if (achi.key.StartsWith(lvlProgressKeyStartsWith))
            {
                lvlProgressAchievements.Add(achi);
            }
        }
    }



}
