/*
 * Counts deaths for achievements. Each FailedLevel state change raises every death-count
 * achievement by one, and it also unlocks the toast achievement if the player's current cause of
 * death is Burn. The list of death-count achievements is rebuilt by key prefix from the holder
 * passed to UpdateAchiLists.
 */
using System.Collections.Generic;
using UnityEngine;

public class s_DeathAchievements : MonoBehaviour
{
    [Header("Deaths")]
    public string deathCountKeyStartsWith;
    public List<AchievementComponent> deathCountAchievements;
    private string deathCountAchiKey;
    public AchievementComponent toastAchievement;
    AchievementHolder achiHolder;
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
        if (newState == GameState.FailedLevel)
        {
            AddDeathIncrements();

            // This reads the death cause from the player death instance at the moment the state
            // changes, so that cause must already be set.
            if (s_PlayerDeath.instance.currentCause == CauseOfDeath.Burn)
            {
                AchievementManager.UnlockAchievement(toastAchievement.key);
            }

        }
    }
    public void AddDeathIncrements()
    {
        foreach (AchievementComponent achi in deathCountAchievements)
        {
            deathCountAchiKey = achi.key;
            AchievementManager.IncrementAchievement(deathCountAchiKey, 1);
        }
    }

    public void UpdateAchiLists(AchievementHolder holder)
    {
        achiHolder = holder;
        UpdateDeathCountAchiLists();
    }
    public void UpdateDeathCountAchiLists()
    {
        // A new list replaces the old one on each call, so repeated calls do not add duplicates.
        // Keys are matched by prefix in the holder's order.
        deathCountAchievements = new List<AchievementComponent>();
        foreach (AchievementComponent achi in achiHolder.listOfAchievements)
        {
            if (achi.key.StartsWith(deathCountKeyStartsWith))
            {
                deathCountAchievements.Add(achi);
            }
        }
    }


}
