/*
 * Feeds scrap totals into achievement progress. Achievements from a holder passed to
 * UpdateAchiLists are split by key prefix into a collection list and a spending list. Each scrap
 * collection event adds the base plus the extra amount to every collection achievement, and
 * AddScrapSpendingIncrements adds a spent amount to every spending achievement.
 */
using System.Collections.Generic;
using UnityEngine;

public class s_ScrapAchivements : MonoBehaviour {

    public string colKeyStartsWith;
    public string spendingKeyStartsWith;

    public List<AchievementComponent> scrapCollectionAchievements;
    public List<AchievementComponent> scrapSpendingAchievements;

    private string scrapCollectionAchiKey;
    private string scrapSpendingKey;
    private AchievementHolder achiHolder;

    void OnEnable()
    {
        s_scrapController.OnScrapCollection += AddScrapCollectionIncrements;
    }
    void OnDisable()
    {
        s_scrapController.OnScrapCollection -= AddScrapCollectionIncrements;
    }

    public void AddScrapCollectionIncrements(int scrapAmount, int multipliedExtra)
    {
        // For example, 10 scrap with 5 extra adds 15 to each collection achievement.
        int totalScrapCollected = scrapAmount + multipliedExtra;
        foreach (AchievementComponent achiComponent in scrapCollectionAchievements)
        {
            scrapCollectionAchiKey = achiComponent.key;
            AchievementManager.IncrementAchievement(scrapCollectionAchiKey, totalScrapCollected);
        }
    }
    public void AddScrapSpendingIncrements(int scrapAmount)
    {
        foreach (AchievementComponent achiComponent in scrapSpendingAchievements)
        {
            scrapSpendingKey = achiComponent.key;
            AchievementManager.IncrementAchievement(scrapSpendingKey, scrapAmount);
        }
    }

    public void UpdateAchiLists(AchievementHolder holder)
    {
        // The holder is kept so the two list updates can also be called on their own later; they
        // need it set first.
        achiHolder = holder;
        UpdateScrapColAchiList();
        UpdateScrapSpendingAchiList();
    }
    public void UpdateScrapColAchiList()
    {
        scrapCollectionAchievements = new List<AchievementComponent>();
        foreach (AchievementComponent achiComponent in achiHolder.listOfAchievements)
        {
            // An empty prefix matches every key, so all achievements would land in this list.
            if (achiComponent.key.StartsWith(colKeyStartsWith))
            {
                scrapCollectionAchievements.Add(achiComponent);
            }
        }
    }
    public void UpdateScrapSpendingAchiList()
    {
        // A fresh list replaces the old one, so earlier entries do not carry over.
        scrapSpendingAchievements = new List<AchievementComponent>();
        foreach (AchievementComponent achiComponent in achiHolder.listOfAchievements)
        {
            if (achiComponent.key.StartsWith(spendingKeyStartsWith))
            {
                scrapSpendingAchievements.Add(achiComponent);
            }
        }
    }
}
