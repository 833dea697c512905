using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The level's UI, on the object named and tagged "GameUI": the task rows and their completed
/// look, the end-of-level task effects, the all-tasks reward and the raycast blocker that covers
/// the buttons while a jump is charged, and the end panels: passed, or failed with the cause of death.
/// </summary>
public class s_GameUIController : MonoBehaviour
{
    // Raised with the same value as ToggleRayCastBlock: false while a jump is charged.
    public static event Action<bool> OnTogglePowerUps;

    [Header("Tasks")]
    // One row per task slot, indexed like s_LevelTaskManager.levelTasks and the task IDs.
    public TextMeshProUGUI[] taskTexts;
    public GameObject[] taskCompletionEffects;
    public Color completedColor = Color.green;

    [Header("Raycast block")]
    // Covers the buttons while a jump is charged, so the drag does not press them.
    public GameObject raycastBlocker;

    [Header("End panels")]
    public GameObject levelPassedPanel;
    public GameObject levelFailedPanel;
    public TextMeshProUGUI deathText;
    public s_DeathTexts deathTexts;

    void OnEnable()
    {
        s_GameController.OnStateChange += GameStateChanged;
    }

    void OnDisable()
    {
        s_GameController.OnStateChange -= GameStateChanged;
    }

    void GameStateChanged(GameState newState)
    {
        if (newState == GameState.PassedLevel)
        {
            levelPassedPanel.SetActive(true);
        }
        else if (newState == GameState.FailedLevel)
        {
            deathText.text = deathTexts.GetDeathString(s_PlayerDeath.instance.currentCause);
            levelFailedPanel.SetActive(true);
        }
    }

    /// <summary>
    /// The end panels' retry button: the level starts over as from the menu (scrap banked on RestartLevel).
    /// </summary>
    public void RetryLevel()
    {
        s_GameController gameCont = s_GameController.gameControllerSingleton;
        gameCont.ChangeGameState(GameState.RestartLevel);
        gameCont.ChangeGameState(GameState.PreparingGame);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// The end panels' map button; the persistent controller is not in the level scene to wire to.
    /// </summary>
    public void LoadMainMenu()
    {
        s_GameController.gameControllerSingleton.LoadMainMenu();
    }

    public void SetTaskTitles(s_BaseTask[] tasks)
    {
        for (int i = 0; i < tasks.Length; i++)
        {
            // A null task leaves its row as it is, as the manager leaves its slot null.
            if (tasks[i] != null)
            {
                // taskName already holds the reward in brackets, for example "Collect 20 scrap (50)".
                taskTexts[i].text = tasks[i].taskName;
                if (tasks[i].isCompleted)
                {
                    SetAsCompleted(taskTexts[i].gameObject);
                }
            }
        }
    }

    public void SetAsCompleted(GameObject taskRow)
    {
        foreach (TMP_Text text in taskRow.transform.GetComponentsInChildren<TMP_Text>())
        {
            text.color = completedColor;
        }
    }

    public void ActivateTaskCompletionEffect(int taskID)
    {
        taskCompletionEffects[taskID].SetActive(true);
    }

    public void AllTasksCompletedReward(int reward)
    {
        PlayerData.current.AddScrapPoints(reward);
        SaveLoadData.Save();
    }

    /// <summary>
    /// allowRaycasts is false while a jump is charged: the blocker goes up and power-ups are
    /// refused; Jump and CancelJump pass true again.
    /// </summary>
    public void ToggleRayCastBlock(bool allowRaycasts)
    {
        raycastBlocker.SetActive(!allowRaycasts);

        if (OnTogglePowerUps != null)
        {
            OnTogglePowerUps(allowRaycasts);
        }
    }
}
