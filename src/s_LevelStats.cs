/*
 * Shows the level's elapsed time and jump count on the in-level UI and marks new records. It
 * listens to the game controller's state changes and the level timer's events. Passing a level
 * copies the controller's jump count, compares it with the stored best and reveals the new-best
 * marker. Pausing, failing and the timer finishing refresh the texts. A stored best of zero counts
 * as no record.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class s_LevelStats : MonoBehaviour
{
    private s_GameController gameCont;

    public s_LevelTimer levelTimer;

    public TextMeshProUGUI bestTimeText, bestJumpCountText;
    public TextMeshProUGUI jumpCounterText;

    public GameObject jumpNewBest, timeNewBest;

    /// <summary>
    /// Copied from the game controller when the level is passed.
    /// </summary>
    public int jumpCount;

    private int bestJumpCount;

    private float currentLevelTime;

    private int savedJumpCount;

    void Start()
    {
        gameCont = s_GameController.gameControllerSingleton;

        UpdateUI();
    }

    private void OnEnable()
    {
        s_GameController.OnStateChange += OnStateChange;
        s_LevelTimer.TimerFinished += UpdateUI;
        s_LevelTimer.NewRecord += NewTimeRecord;
    }

    private void OnDisable()
    {
        s_GameController.OnStateChange -= OnStateChange;
        s_LevelTimer.TimerFinished -= UpdateUI;
        s_LevelTimer.NewRecord -= NewTimeRecord;
    }

    private void OnStateChange(GameState newState)
    {
        switch (newState)
        {
            case GameState.PassedLevel:
                // Copied before CheckJumpCount, whose first-record branch reads this field.
                jumpCount = gameCont.jumpCount;
                CheckJumpCount();
                UpdateUI();
                break;

            case GameState.PausedLevel:
                UpdateUI();
                break;

            case GameState.FailedLevel:
                UpdateUI();
                break;

            default:
                break;
        }
    }

    public void CheckJumpCount()
    {
        // The level ID is the active scene's build index; without a save entry no record is kept.
        Level l = PlayerData.current.ReturnLevelByID(SceneManager.GetActiveScene().buildIndex);

        if (l != null)
        {
            bestJumpCount = l.GetBestJumpCount();

            // Zero means no stored best, so any count becomes the first record.
            if (bestJumpCount != 0)
            {
                // Fewer jumps is better: a stored 12 and a run of 9 saves 9 and shows the marker,
                // while an equal count is not a record.
                if (bestJumpCount > gameCont.jumpCount)
                {
                    l.SetBestJumpCount(gameCont.jumpCount);
                    NewJumpRecord();
                }
            }
            else
            {
                l.SetBestJumpCount(jumpCount);
                NewJumpRecord();
            }
        }
    }

    public void UpdateUI()
    {
        // Both texts show the running level's current time and jump count, not the stored bests
        // their field names suggest.
        currentLevelTime = levelTimer.GetTime();

        // Example: 75.25 seconds gives "1:15:250", and 2.03125 seconds gives "0:02:31", because
        // the millisecond part is padded to only two digits.
        bestTimeText.text = string.Format("{0}:{1:00}:{2:00}", ((int)currentLevelTime / 60), ((int)currentLevelTime % 60), ((int)(currentLevelTime * 1000) % 1000));
        bestJumpCountText.text = gameCont.jumpCount.ToString();
    }

    public void UpdateBestTime(float bestTime)
    {
        if (bestTime != 0)
        {
            bestTimeText.text = string.Format("{0}:{1:00}:{2:00}", ((int)bestTime / 60), ((int)bestTime % 60), ((int)(bestTime * 1000) % 1000));
        }
        else
        {
            bestTimeText.text = "N/A";
        }
    }

    public void UpdateBestJumpCount(int jumpCount)
    {
        if (jumpCount != 0)
        {
            bestJumpCountText.text = jumpCount.ToString();
        }
        else
        {
            bestJumpCountText.text = "N/A";
        }
    }

    /// <summary>
    /// Both record handlers only reveal their marker; nothing in this class hides it again.
    /// </summary>
    public void NewTimeRecord()
    {
        timeNewBest.SetActive(true);
    }

    public void NewJumpRecord()
    {
        jumpNewBest.SetActive(true);
    }
}
