/*
 * Runs a short-lived scrap combo multiplier. Each collection event raises it by 0.05 up to 2,
 * shows a rating and the value, and restarts a countdown that fades the text. When the countdown
 * runs out, it clears the text and resets the multiplier to 1. The rounded multiplier is broadcast
 * through OnScrapMultiplierIncrease on every rise, and checkpoint events stage, commit and restore
 * its value.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class s_ScrapMultiplier : MonoBehaviour
{
    public GameObject multiplierGameobject;
    public Animator multAnimator;

    private TextMeshProUGUI multiplierText;
    private Color multiplierColor;

    public bool isEnabled = true;

    [Tooltip("The time in seconds the multiplier runs after collecting a scrap.")]
    public float timeMultiplierIsActive = 3f;
    [Tooltip("The number that the received scrap amount is divided by to get the addition to the current multiplier.")]
    public float scrapMultiplier = 1;
    /// <summary>
    /// Once a pass or fail clears this, any countdown clears the text and resets the multiplier at
    /// its next check.
    /// </summary>
    private bool active = true;

    private float multiplierTime;

    // Saving
    private float nextSavedMultiplier;
    private float savedMultiplier;
    // Coroutine
    IEnumerator coroutine;

    private s_PremiumPowerUp_DoubleScrap scrapBoostScript;



    private void Start()
    {
        // When disabled in the inspector, or when no tagged text object is found, the component
        // turns itself off, which also unsubscribes its events.
        if (isEnabled)
        {
            if (multiplierGameobject == null)
            {
                multiplierGameobject = GameObject.FindGameObjectWithTag("ScrapMultiplierText");

                if (multiplierGameobject == null)
                {
                    print("Could not find scrap multiplier text in GameUI. Scrap Multiplier won't be enabled.");
                    this.enabled = false;
                    return;
                }
            }

            scrapBoostScript = s_PremiumPowerUp_DoubleScrap.instance;

            multAnimator = multiplierGameobject.GetComponent<Animator>();
            multiplierText = multiplierGameobject.GetComponent<TextMeshProUGUI>();
            multiplierColor = multiplierGameobject.GetComponent<TextMeshProUGUI>().color;

            multiplierText.text = string.Empty;

            // Created but not started; ResetTime starts a fresh countdown on each collection.
            coroutine = MultiplierCountdown();
        }
        else
        {
            this.enabled = false;
        }
    }

    private void OnEnable()
    {
        s_scrapController.OnScrapMultiplierIncrease += ResetTime;
        s_GameController.OnStateChange += UpdateEnabledState;
        s_CheckpointManager.OnSetCheckpoint -= SetCheckpoint;
        s_CheckpointManager.OnSaveCheckpoint -= SaveCheckpoint;
        s_CheckpointManager.OnLoadCheckpoint -= LoadCheckpoint;
        s_CheckpointManager.OnSetCheckpoint += SetCheckpoint;
        s_CheckpointManager.OnSaveCheckpoint += SaveCheckpoint;
        s_CheckpointManager.OnLoadCheckpoint += LoadCheckpoint;
    }

    private void OnDisable()
    {
        s_scrapController.OnScrapMultiplierIncrease -= ResetTime;
        s_GameController.OnStateChange -= UpdateEnabledState;
        s_CheckpointManager.OnSetCheckpoint -= SetCheckpoint;
        s_CheckpointManager.OnSaveCheckpoint -= SaveCheckpoint;
        s_CheckpointManager.OnLoadCheckpoint -= LoadCheckpoint;
    }

    public void SetCheckpoint()
    {
        nextSavedMultiplier = scrapMultiplier;
    }

    public void SaveCheckpoint()
    {
        savedMultiplier = nextSavedMultiplier;
    }

    public void LoadCheckpoint()
    {
        scrapMultiplier = savedMultiplier;

        // Resetting the timer gives a running countdown its full duration again after a load.
        multiplierTime = timeMultiplierIsActive;
    }

    private void UpdateEnabledState(GameState newState)
    {
        if(newState == GameState.FailedLevel || newState == GameState.PassedLevel)
        {
            active = false;
        }
    }

    /// <summary>
    /// Stops any running coroutine, then resets multiplier timer and starts a new coroutine.
    /// </summary>
    /// <param name="amount"></param>
    private void ResetTime(int amount, int notNeeded)
    {
        // Stopping the old countdown first keeps a single fade running, so the multiplier is not
        // reset in the middle of a combo.
        if(coroutine != null)
        {
            StopCoroutine(coroutine);
        }

        coroutine = MultiplierCountdown();

        multiplierTime = timeMultiplierIsActive;

        float scrapMultIncreaseAmount = 0.05f;
        // Starting from 1, about twenty collections within the window reach the cap of 2.
        scrapMultiplier += scrapMultIncreaseAmount;
        if (scrapMultiplier > 2)
        {
            scrapMultiplier = 2;
        }
        ShowMultiplierText(scrapMultiplier);


        StartCoroutine(coroutine);
    }

    /// <summary>
    /// Shows the current multiplier as text in gameUI.
    /// </summary>
    /// <param name="currentMultiplier"></param>
    private void ShowMultiplierText(float currentMultiplier)
    {
        string insertedText = string.Empty;
        double roundedMultiplier = System.Math.Round(currentMultiplier, 2);

        bool validMultiplier = true;

        // Bands use the value rounded to two places. At 1.1 or less no rating is shown, so after
        // two collections (1.10) only the number appears, while 1.15 shows Good!.
        if (roundedMultiplier <= 1.1)
        {
            validMultiplier = false;
        }
        else if (roundedMultiplier <= 1.2)
        {
            insertedText = "Good!";
        }
        else if (roundedMultiplier <= 1.5)
        {
            insertedText = "Great!";
        }
        else if (roundedMultiplier <= 1.7)
        {
            insertedText = "Awesome!";
        }
        else if (roundedMultiplier < 2)
        {
            insertedText = "Fantastic!";
        }
        else if (roundedMultiplier == 2)
        {
            insertedText = "Unreal!";
        }

        // Listeners receive the multiplier before any double scrap bonus is added for display.
        if(OnScrapMultiplierIncrease != null)
        {
            OnScrapMultiplierIncrease((float)roundedMultiplier);
        }

        if(scrapBoostScript.IsDoubleScrapActive())
        {
            roundedMultiplier += scrapBoostScript.multiplierBonus;
        }

        multiplierText.text = insertedText + "\nx" + roundedMultiplier;
    }

    public delegate void ScrapMultiplierDelegate(float newMultiplier);
    /// <summary>
    /// Counts down the multiplier timer.
    /// </summary>
    /// <returns></returns>
    IEnumerator MultiplierCountdown()
    {
        multAnimator.SetTrigger("CollectScrap");
        multiplierText.color = multiplierColor;

        float timeStep = 0.1f;
        multiplierTime = timeMultiplierIsActive;
        // Each 0.1 s step lowers the alpha by 0.1 divided by timeMultiplierIsActive, so with 3 s
        // the text fades by about a thirtieth per step. These waits use scaled time, so the fade
        // pauses when Time.timeScale is zero.
        while (multiplierTime >= 0 && active)
        {
            multiplierText.color = new Color(multiplierColor.r,multiplierColor.g,multiplierColor.b,multiplierText.color.a - timeStep / timeMultiplierIsActive);
            multiplierTime -= timeStep;
            yield return new WaitForSeconds(timeStep);
        }

        multiplierText.text = string.Empty;
        // Running out of time, or an inactive level, ends the combo.
        scrapMultiplier = 1;
    }

    public static event ScrapMultiplierDelegate OnScrapMultiplierIncrease;
}
