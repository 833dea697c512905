/*
 * Unlocks one-off achievements by type; only the infinite-orbit type is handled, and other types
 * do nothing.
 */
using UnityEngine;

public class s_SpecialAchis : MonoBehaviour {

    public AchievementComponent infiniteOrbitAchi;

    public void UnlockAchievement(SpecialAchiType achiType)
    {
        switch (achiType)
        {
            case SpecialAchiType.InfiniteOrbit:
                AchievementManager.UnlockAchievement(infiniteOrbitAchi.key);
                break;
                
        }
    }
}
