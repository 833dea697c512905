/*
 * Keeps one persistent achievement coordinator that initializes the shared achievement holder and
 * then re-checks completion for every achievement in it by key. Gameplay code calls the public
 * methods here, and each one forwards to the matching category component. FillAchiLists hands the
 * same holder to six category components so each can rebuild its own key-filtered list. The
 * special category is not given the holder there. ResetAchievements clears each stored achievement
 * by key.
 */
using UnityEngine;

public class s_AchiManager : MonoBehaviour
{
    public static s_AchiManager achiManagerSingleton;
    public AchievementHolder achiHolder;
    public bool achisHasBeenInit;
    [Header("Achievements")]
    public s_JumpAchis jumpAchis;
    public s_ScrapAchivements scrapAchis;
    public s_PupAchievements pupAchis;
    public s_TaskAchievements taskAchis;
    public s_ProgressAchievements progressAchis;
    public s_DeathAchievements deathAchis;
    public s_SpecialAchis specialAchis;


    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // DontDestroyOnLoad runs first, so a copy brought in by a later scene load is counted here
        // and destroyed. Destroy only takes effect at the end of the frame, so the rest of Awake
        // still runs on that copy.
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }
        else
        {
            achiManagerSingleton = this;
        }

        achiHolder.InitializeAchievements();

    }

    private void Start()
    {
        // Start runs after every Awake in the loaded scene, so the holder's list has already been
        // initialized by this point.
        foreach (AchievementComponent achi in achiHolder.listOfAchievements)
        {
            AchievementManager.CheckCompletition(achi.key);
        }
    }


    public void ResetAchievements()
    {
        Debug.Log("Reset achivements");
        foreach (AchievementComponent achi in achiHolder.listOfAchievements)
        {
            AchievementManager.ResetAchievement(achi.key);
        }
    }


    /// <summary>
    /// specialAchis is left out here, so it never receives the holder from this method.
    /// </summary>
    public void FillAchiLists()
    {
        jumpAchis.UpdateAchiLists(achiHolder);
        scrapAchis.UpdateAchiLists(achiHolder);
        pupAchis.UpdateAchiLists(achiHolder);
        taskAchis.UpdateAchiLists(achiHolder);
        progressAchis.UpdateAchiLists(achiHolder);
        deathAchis.UpdateAchiLists(achiHolder);

        Debug.Log("FillAchiLists");
    }

    public void CompletePupUnlockAchi(PowerUpType pupType)
    {
        pupAchis.CompleteUnlockAchi(pupType);
    }

    public void TaskCompleted()
    {
        taskAchis.AddTaskIncrements();
    }
    public void LevelCompleted()
    {
        progressAchis.AddLvlProgressIncrements();
    }
    public void SpecialAchiCompleted(SpecialAchiType achitype)
    {
        specialAchis.UnlockAchievement(achitype);
    }
    public void ScrapSpent(int amount)
    {
        scrapAchis.AddScrapSpendingIncrements(amount);
    }
    public void ChapterCompleted()
    {
        progressAchis.ChapterCompleted();
    }
}
