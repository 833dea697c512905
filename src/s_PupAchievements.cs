/*
 * Handles power-up achievements. A charge used from either the orbit tool or the jetpack raises
 * every usage achievement by one, because both events feed the same list. CompleteUnlockAchi maps
 * a power-up type to its unlock achievement. Every other type is ignored. UpdateAchiLists rebuilds
 * the usage list by prefix and picks the two unlock achievements from the holder.
 */
using System.Collections.Generic;
using UnityEngine;

public class s_PupAchievements : MonoBehaviour
{
    public string pupUsageKeyStartsWith;
    public string jpUnlockKeyStartsWith;
    public string otUnlockKeyStartsWith;
    public List<AchievementComponent> pupUsageAchievements;
    public AchievementComponent jetpackUnlockAchievement;
    public AchievementComponent orbitToolUnlockAchievement;
    private string pupUsageAchiKey;
    AchievementHolder achiHolder;
    private void OnEnable()
    {
        s_PowerUp_OrbitTool.OnOrbitToolChargeUsed += AddUsageIncrements;
        // Both power-up events share one handler, so a jetpack use and an orbit tool use count the
        // same.
        s_PowerUp_Jetpack.OnJetpackChargeUsed += AddUsageIncrements;
    }
    private void OnDisable()
    {
        s_PowerUp_OrbitTool.OnOrbitToolChargeUsed -= AddUsageIncrements;
        s_PowerUp_Jetpack.OnJetpackChargeUsed -= AddUsageIncrements;
    }

    public void AddUsageIncrements()
    {
        foreach (AchievementComponent achi in pupUsageAchievements)
        {
            pupUsageAchiKey = achi.key;
            AchievementManager.IncrementAchievement(pupUsageAchiKey, 1);
        }
    }
    public void CompleteUnlockAchi(PowerUpType pupType)
    {
        // Only Jetpack and OrbitTool are mapped, and any other type unlocks nothing.
        switch (pupType)
        {
            case PowerUpType.Jetpack:
                AchievementManager.UnlockAchievement(jetpackUnlockAchievement.key);
                break;

            case PowerUpType.OrbitTool:
                AchievementManager.UnlockAchievement(orbitToolUnlockAchievement.key);
                break;
            default:
                break;
        }
    }
    public void UpdateAchiLists(AchievementHolder holder)
    {
        achiHolder = holder;
        UpdatePupUsageAchiList();
        UpdatePupUnlockAchiList();
    }
    public void UpdatePupUsageAchiList()
    {
        pupUsageAchievements = new List<AchievementComponent>();
        foreach (AchievementComponent achi in achiHolder.listOfAchievements)
        {
            if (achi.key.StartsWith(pupUsageKeyStartsWith))
            {
                pupUsageAchievements.Add(achi);
            }
        }
    }
    public void UpdatePupUnlockAchiList()
    {
        // Nothing is cleared first. If several keys match a prefix, the last one in holder order
        // wins. If none match, the earlier reference is kept.
        foreach (AchievementComponent achi in achiHolder.listOfAchievements)
        {
            if (achi.key.StartsWith(jpUnlockKeyStartsWith))
            {
                jetpackUnlockAchievement = achi;
            }
            if (achi.key.StartsWith(otUnlockKeyStartsWith))
            {
                orbitToolUnlockAchievement = achi;
            }
        }
    }



}
