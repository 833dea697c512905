/*
 * Shows a countdown until the current level's scrap resets. SetCounter reads the level's
 * collection time and the scene's reset minutes to compute an end time. Update compares the clock
 * with it each frame to show the timer and the reset button, or to clear them. The scrap reset
 * ad's handler clears both the end time and the saved collection time, saves, and leaves a
 * confirmation message.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class s_LevelResetTimer : MonoBehaviour
{
    /// <summary>
    /// endTime starts at DateTime.MinValue and stays there until SetCounter finds a level with a
    /// positive reset time, so Update shows nothing before then.
    /// </summary>
    DateTime endTime, collectionTime, currentTime;
    TimeSpan remainingTimeUntilReset, timeSinceCollected;
    Level lvl;

    int minutes, seconds;

    public TextMeshProUGUI cooldownTimer, levelResetText;

    /// <summary>
    /// Minutes after collection until the scrap resets; overwritten from the scene's
    /// s_SceneController in SetCounter.
    /// </summary>
    public float scrapResetTime;

    public Button resetScrapButton;

    void Start()
    {
        levelResetText.text = string.Empty;
    }

    void OnEnable()
    {
        s_AdManager.OnScrapResetAdFinished += ScrapReset;
    }

    void OnDisable()
    {
        s_AdManager.OnScrapResetAdFinished -= ScrapReset;
    }

    void Update()
    {
        currentTime = DateTime.Now;

        if (currentTime <= endTime)
        {
            levelResetText.text = "Level resets in:";

            resetScrapButton.gameObject.SetActive(true);

            // Example: 3 minutes 7.6 seconds remaining displays as "03:07"; fractional seconds are
            // dropped.
            TimeSpan t = endTime - currentTime;
            // The hours are counted in the minutes, so a remaining 1:05:00 displays as "65:00".
            minutes = (int)t.TotalMinutes;
            seconds = t.Seconds;

            cooldownTimer.text = string.Format("{0:00}:{1:00}", minutes, seconds);

        }
        else
        {
            // A countdown that ran out clears its label; the reset ad's MinValue keeps its message.
            if (endTime != DateTime.MinValue)
            {
                levelResetText.text = string.Empty;
            }
            cooldownTimer.text = string.Empty;
            resetScrapButton.gameObject.SetActive(false);
        }
    }

    public void SetCounter()
    {
        // The active scene's build index doubles as the level ID in the save data.
        lvl = PlayerData.current.ReturnLevelByID(SceneManager.GetActiveScene().buildIndex);

        if (lvl != null)
        {
            // Needs an object tagged "SceneInfo"; without one, or with a reset time of zero or
            // less, endTime is left unchanged.
            if (GameObject.FindGameObjectWithTag("SceneInfo"))
            {
                scrapResetTime = GameObject.FindGameObjectWithTag("SceneInfo").GetComponent<s_SceneController>().scrapResetTime;

                if (scrapResetTime > 0)
                {
                    // Example: a collection at 12:00 with a reset time of 30 gives an endTime of
                    // 12:30.
                    collectionTime = lvl.CheckCollectionTime();
                    endTime = collectionTime.AddMinutes(scrapResetTime);
                }
            }
        }
    }

    /// <summary>
    /// The scrap reset ad's reward: the level's scrap is back on its next play.
    /// </summary>
    public void ScrapReset(AdType adType)
    {
        // MinValue sends Update into its else branch, which keeps the message set below.
        endTime = DateTime.MinValue;
        if (lvl != null)
        {
            // Saved so the reset persists; skipped when SetCounter found no level.
            lvl.SetCollectionTime(DateTime.MinValue);
            SaveLoadData.Save();
        }
        levelResetText.text = "Scrap has been reset";
        resetScrapButton.gameObject.SetActive(false);
    }
}
