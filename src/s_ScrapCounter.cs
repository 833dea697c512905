/*
 * Tracks the scrap gathered during a level, shows it as a ticking counter, and banks it into the
 * saved player total when the level ends. Collection events from s_scrapController add to
 * scrapCollected, and the CountScrap coroutine animates currentCollected up toward that value
 * during play. A change to the passed, failed, restart or menu state calls AddToTotalScrap. That
 * method saves the amount, moves it into currentCollected and zeroes scrapCollected, and the
 * coroutine then animates the level scrap and then the task rewards into the total text.
 * Checkpoint events stage, commit and restore the level count, and pass each call on to every
 * registered scrap object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class s_ScrapCounter : MonoBehaviour
{
    public s_GameUIController gameUIController;
    public TextMeshProUGUI collectedScrapText;
    public TextMeshProUGUI totalScrapText;
    public TextMeshProUGUI premiumCurrencyText;

    /// <summary>
    /// Scrap gathered in the current level that has not yet been banked; AddToTotalScrap zeroes it.
    /// </summary>
    public int scrapCollected;
    /// <summary>
    /// Holds the value the on-screen counter has reached during play. After AddToTotalScrap it
    /// holds the amount just banked, which both the end-of-level animation and the double scrap ad
    /// read.
    /// </summary>
    public int currentCollected;
    /// <summary>
    /// Saved total cached at Start, used as the base figure when animating the total text upward.
    /// </summary>
    private int playerTotalScrap;

    [Header("Texts")]
    public TextMeshProUGUI collectedScrapCounter;

    /// <summary>
    /// Sum of the task rewards received while enabled; CountScrap animates it into the total text
    /// after the level scrap.
    /// </summary>
    private int taskScrap;

    private bool levelScrapCounted;
    private bool taskScrapCounted;
    /// <summary>
    /// Set by AddToTotalScrap; CountScrap waits for it before starting the end-of-level animation.
    /// </summary>
    private bool scrapAdded = false;
    private GameState currentGamestate;
    public List<s_scrapController> scrapContScripts;

    /// <summary>
    /// Checkpoint staging: SetCheckpoint copies into nextSavedScrapCollected, SaveCheckpoint
    /// promotes that to savedScrapCollected, and LoadCheckpoint restores from it, so a checkpoint
    /// only takes effect once both set and save have run.
    /// </summary>
    private int nextSavedScrapCollected;
    private int savedScrapCollected;

    /// <summary>
    /// Amount the counter rises per 0.05 s step, so about 20 scrap a second at 1.
    /// </summary>
    private int scorePerTick = 1;

    private void Start()
    {
        playerTotalScrap = PlayerData.current.GetCurrentScrapAmount();
        UpdateTotalScrap(playerTotalScrap);

        collectedScrapText.text = string.Empty;

        // Started once here and runs until the end-of-level animation finishes.
        StartCoroutine("CountScrap");

        UpdatePremiumCounter();
    }

    private void OnEnable()
    {
        s_scrapController.OnScrapCollection += UpdateScrapCounter;
        s_scrapController.OnScrapActive += AddToScrapList;
        s_GameController.OnStateChange += OnStateChange;
        s_BaseTask.OnTaskRewardGiven += AddTaskScrap;
        s_AdManager.OnDoubleScrapAdFinished += DoubleScrapAdFinished;
        // Removing each checkpoint handler before adding it avoids registering it twice.
        s_CheckpointManager.OnSetCheckpoint -= SetCheckpoint;
        s_CheckpointManager.OnSaveCheckpoint -= SaveCheckpoint;
        s_CheckpointManager.OnLoadCheckpoint -= LoadCheckpoint;
        s_CheckpointManager.OnSetCheckpoint += SetCheckpoint;
        s_CheckpointManager.OnSaveCheckpoint += SaveCheckpoint;
        s_CheckpointManager.OnLoadCheckpoint += LoadCheckpoint;
    }

    private void OnDisable()
    {
        s_scrapController.OnScrapCollection -= UpdateScrapCounter;
        s_scrapController.OnScrapActive -= AddToScrapList;
        s_GameController.OnStateChange -= OnStateChange;
        s_BaseTask.OnTaskRewardGiven -= AddTaskScrap;
        s_AdManager.OnDoubleScrapAdFinished -= DoubleScrapAdFinished;
        s_CheckpointManager.OnSetCheckpoint -= SetCheckpoint;
        s_CheckpointManager.OnSaveCheckpoint -= SaveCheckpoint;
        s_CheckpointManager.OnLoadCheckpoint -= LoadCheckpoint;
    }

    /// <summary>
    /// The passed panel's double scrap ad pays the level's banked scrap once more.
    /// </summary>
    public void DoubleScrapAdFinished(AdType type)
    {
        // Pays currentCollected, the amount last banked by AddToTotalScrap, a second time and
        // saves it. For example, 40 banked scrap adds another 40 and the panel shows +80.
        UpdatePlayerData(currentCollected);
        s_AnalyticsManager.analyticsManager.ScrapSourceEvents(ScrapSource.ScrapSourceDoubleAd, currentCollected);
        collectedScrapCounter.text = "+" + (currentCollected * 2).ToString();
    }

    /// <summary>
    /// Adds script to script list.
    /// </summary>
    /// <param name="scrapContScript"></param>
    private void AddToScrapList(s_scrapController scrapContScript)
    {
        scrapContScripts.Add(scrapContScript);
    }

    public void SetCheckpoint()
    {
        nextSavedScrapCollected = scrapCollected;
        foreach (s_scrapController scrap in scrapContScripts)
        {
            scrap.SetCheckpoint();
        }
    }

    public void SaveCheckpoint()
    {
        savedScrapCollected = nextSavedScrapCollected;
        foreach (s_scrapController scrap in scrapContScripts)
        {
            scrap.SaveCheckpoint();
        }
    }

    public void LoadCheckpoint()
    {
        // Matching currentCollected to the restored count stops the play-time animation from
        // ticking toward it again.
        scrapCollected = savedScrapCollected;
        currentCollected = scrapCollected;
        collectedScrapText.text = "+" + currentCollected.ToString();
        foreach (s_scrapController scrap in scrapContScripts)
        {
            scrap.LoadCheckpoint();
        }
    }

    /// <summary>
    /// Updates scrap counter.
    /// </summary>
    /// <param name="scrapAmount"></param>
    public void UpdateScrapCounter(int scrapAmount, int multipliedExtra)
    {
        // Both the base amount and the multiplier's extra are counted; for example, 5 with an
        // extra of 2 adds 7.
        scrapCollected += scrapAmount + multipliedExtra;
    }

    private void OnStateChange(GameState newState)
    {
        currentGamestate = newState;
        switch (newState)
        {
            case GameState.PreparingGame:
                collectedScrapText.text = string.Empty;
                break;
            case GameState.PausedLevel:
                collectedScrapCounter.text = "+" + scrapCollected.ToString();
                break;
            case GameState.PassedLevel:
                collectedScrapCounter.text = "+" + scrapCollected.ToString();
                // Restart and Menu also bank the scrap. Since AddToTotalScrap zeroes
                // scrapCollected, a later call in the same level saves nothing.
                AddToTotalScrap();
                break;
            case GameState.FailedLevel:
                collectedScrapCounter.text = "+" + scrapCollected.ToString();
                AddToTotalScrap();
                break;
            case GameState.RestartLevel:
                AddToTotalScrap();
                break;
            case GameState.Menu:
                AddToTotalScrap();
                break;
        }
    }

    public void RecoverScrap()
    {
        int oldAmount = scrapCollected;
        // Integer division truncates before rounding, so 7 becomes 3, and the text then reads +3
        // (7).
        scrapCollected = Mathf.RoundToInt(scrapCollected / 2);
        collectedScrapCounter.text = "+" + scrapCollected + " (" + oldAmount + ")";
        AddToTotalScrap();
    }

    public void AddToTotalScrap()
    {
        // Only a positive amount is saved, timed and reported, but the hand-over to
        // currentCollected below always happens.
        if(scrapCollected > 0)
        {
            // The level's reset countdown (s_LevelResetTimer) runs from when its scrap was collected.
            Level lvl = PlayerData.current.ReturnLevelByID(SceneManager.GetActiveScene().buildIndex);
            if (lvl != null)
            {
                lvl.SetCollectionTime(DateTime.Now);
            }
            UpdatePlayerData(scrapCollected);

            s_AnalyticsManager.analyticsManager.ScrapSourceEvents(ScrapSource.ScrapSourceLevel, scrapCollected);
        }
        // Moving the amount into currentCollected and zeroing scrapCollected stops repeated calls
        // from banking the same scrap twice, and it feeds the end-of-level animation.
        currentCollected = scrapCollected;
        scrapCollected = 0;
        scrapAdded = true;
    }

    public void AddTaskScrap(int amount)
    {
        taskScrap += amount;
    }

    public void UpdateTotalScrap(int totalScrap)
    {
        totalScrapText.text = totalScrap.ToString();
    }

    /// <summary>
    /// Handles the scrap counter animation if needed.
    /// </summary>
    /// <returns></returns>
    IEnumerator CountScrap()
    {
        bool count = true;
        levelScrapCounted = false;
        while (count)
        {
            // During play the counter climbs by scorePerTick each step and is clamped so it never
            // passes scrapCollected.
            if (currentGamestate != GameState.PassedLevel && currentGamestate != GameState.FailedLevel)
            {
                if (currentCollected < scrapCollected)
                {
                    currentCollected += scorePerTick;

                    if(currentCollected > scrapCollected)
                    {
                        currentCollected = scrapCollected;
                    }

                    collectedScrapText.text = "+" + currentCollected.ToString();
                }
            }
            else if (scrapAdded)
            {
                // After a pass or fail, once the scrap is banked, each step moves one unit from
                // the collected text to the total text. For example, with a total of 100 and 3
                // banked, the texts read 2/101, 1/102 and 0/103, then pause for half a second.
                if (!levelScrapCounted)
                {
                    if (currentCollected > 0)
                    {
                        for (int i = 0; i < currentCollected; i++)
                        {

                            collectedScrapText.text = (currentCollected - (i + 1)).ToString();
                            if (i >= currentCollected)
                            {
                                i = currentCollected;
                                collectedScrapText.text = string.Empty;
                            }
                            totalScrapText.text = (playerTotalScrap + i + 1).ToString();
                            // Realtime waits keep the animation running even when Time.timeScale
                            // is zero.
                            yield return new WaitForSecondsRealtime(0.05f);
                        }
                        yield return new WaitForSecondsRealtime(0.5f);
                    }
                    levelScrapCounted = true;
                    // The cached total then includes the level scrap, so the task count-up
                    // continues from it.
                    playerTotalScrap += currentCollected;
                }
                else
                {
                    if (!taskScrapCounted)
                    {
                        if(taskScrap > 0)
                        {
                            // Task rewards count up the same way, after which the coroutine ends.
                            for (int i = 0; i < taskScrap; i++)
                            {

                                collectedScrapText.text = (taskScrap - (i + 1)).ToString();
                                if (i >= taskScrap)
                                {
                                    i = taskScrap;
                                    collectedScrapText.text = string.Empty;
                                }
                                totalScrapText.text = (playerTotalScrap + i + 1).ToString();
                                yield return new WaitForSecondsRealtime(0.05f);
                            }
                        }
                        taskScrapCounted = true;
                    }
                    count = false;
                }
            }
            yield return new WaitForSecondsRealtime(0.05f);
        }
    }

    private void UpdatePlayerData(int scrap)
    {
        // Adds the scrap to the player data and writes it to storage straight away.
        PlayerData.current.AddScrapPoints(scrap);
        SaveLoadData.Save();
    }

    public void UpdatePremiumCounter()
    {
        // The premium text is optional; when it is unassigned this does nothing.
        if (premiumCurrencyText)
        {
            premiumCurrencyText.text = PlayerData.current.GetCurrentPremiumCurrencyAmount().ToString();
        }
    }
}
