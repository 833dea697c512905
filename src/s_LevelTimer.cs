using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Counts up as a level timer or down as a countdown, depending on isLevelTimer.
/// </summary>
public class s_LevelTimer : MonoBehaviour
{
    public TextMeshProUGUI timeText;

    public bool waitBeforeEndingLevel;

    public delegate void LevelTimerCount(float timeIncreased);
    public static event LevelTimerCount OnLevelTimeIncrease;

    public bool isLevelTimer;
    public float levelTime;

    public delegate void LevelTimerEvent();
    public static event LevelTimerEvent TimerFinished;

    public static event LevelTimerEvent NewRecord;

    s_PlayerAction_Jump jumpScript;

    private float nextSavedTime;
    private float savedTime;
    public GameState stateToChangeWhenTimeOver = GameState.PassedLevel;

    public float timeToPlay = 60f;
    public float timeToWait = 2f;

    public bool playing = true;
    // Start is called before the first frame update
    void Start()
    {
        jumpScript = s_PlayerAction_Jump.instance;
        if (isLevelTimer)
        {
            StartCoroutine(LevelTimer());
        }
        else
        {
            StartCoroutine(CountdownCoroutine());
        }


    }
    private void OnEnable()
    {
        s_GameController.OnStateChange += OnStateChange;
        // Unsubscribing first keeps a handler from being added twice if OnEnable runs again.
        s_CheckpointManager.OnSetCheckpoint -= SetCheckpoint;
        s_CheckpointManager.OnSaveCheckpoint -= SaveCheckpoint;
        s_CheckpointManager.OnLoadCheckpoint -= LoadCheckpoint;

        s_CheckpointManager.OnSetCheckpoint += SetCheckpoint;
        s_CheckpointManager.OnSaveCheckpoint += SaveCheckpoint;
        s_CheckpointManager.OnLoadCheckpoint += LoadCheckpoint;

    }

    private void OnDisable()
    {
        s_GameController.OnStateChange -= OnStateChange;
        s_CheckpointManager.OnSetCheckpoint -= SetCheckpoint;
        s_CheckpointManager.OnSaveCheckpoint -= SaveCheckpoint;
        s_CheckpointManager.OnLoadCheckpoint -= LoadCheckpoint;
    }

    /// <summary>
    /// Checkpoint time works in two steps: Set records a candidate time and Save commits it, so
    /// Load returns only a committed time.
    /// </summary>
    public void SetCheckpoint()
    {
        nextSavedTime = levelTime;
    }

    public void SaveCheckpoint()
    {
        savedTime = nextSavedTime;
    }

    public void LoadCheckpoint()
    {
        levelTime = savedTime;
        // A continue plays on from the checkpoint: the level timer or countdown that the failure stopped counts again.
        playing = true;
        if (isLevelTimer)
        {
            StartCoroutine(LevelTimer());
        }
        else
        {
            StartCoroutine(CountdownCoroutine());
        }
    }

    private void OnStateChange(GameState newState)
    {
        switch (newState)
        {
            case GameState.PassedLevel:
                playing = false;

                if(isLevelTimer == true)
                {
                    CheckBestTime();
                }
                break;

            case GameState.FailedLevel:
                playing = false;
                break;
        }
    }

    IEnumerator CountdownCoroutine()
    {
        while (playing)
        {
            // The clock starts only after the player's first jump.
            if (jumpScript.jumpCount != 0)
            {
                // Each tick takes 0.1 from the count, so 60 seconds takes 600 ticks of scaled
                // time.
                timeToPlay -= 0.1f;
                timeText.text = timeToPlay.ToString("0.00");

                if (timeToPlay <= 0)
                {
                    timeText.text = "Time's up!";
                    playing = false;
                }
            }

            yield return new WaitForSeconds(0.1f);

        }

        // Reached both when time runs out and when another state change stops play; only a run-out
        // requests the configured state.
        if (timeToPlay <= 0)
        {
            if (waitBeforeEndingLevel)
            {
                yield return new WaitForSeconds(timeToWait);
            }
            s_GameController.gameControllerSingleton.ChangeGameState(stateToChangeWhenTimeOver);
        }
    }

    IEnumerator LevelTimer()
    {
        while (playing)
        {
            if (jumpScript.jumpCount != 0)
            {
                levelTime += 0.1f;

                if (OnLevelTimeIncrease != null)
                {
                    OnLevelTimeIncrease(0.1f);
                }

                // Formats minutes:seconds:milliseconds, e.g. 75.3 gives 1:15:300; the last part
                // can be three digits.
                timeText.text = string.Format("{0}:{1:00}:{2:00}", (int)levelTime / 60, (int)levelTime % 60, (int)(levelTime * 1000) % 1000);

            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    public void CheckBestTime()
    {
        Level lvl = PlayerData.current.ReturnLevelByID(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);

        if (lvl != null)
        {
            // A best time of zero means none recorded yet, so any finish sets it.
            if (lvl.GetBestTime() != 0)
            {
                if (lvl.GetBestTime() > levelTime)
                {
                    lvl.SetBestTime(levelTime);
                    // The static events are invoked with no null check, so at least one listener
                    // has to be subscribed.
                    NewRecord();
                }
            }
            else
            {
              
                lvl.SetBestTime(levelTime);
                NewRecord();
            }
        }

        TimerFinished();
    }

    public float GetTime()
    {
        return levelTime;
    }
}
