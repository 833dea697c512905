/*
 * Drives the level info popup in the level menu. SetUpLevelInfo first resets the popup's parts to
 * zero scale. For a level found in the player's save data it then fills in the three task
 * descriptions and best stats; otherwise it shows the new-level canvas with placeholder tasks.
 * Opening and closing are done by setting animator bools, and SetUpLevelInfo and CloseLevelCanvas
 * clear the pop-down bools before reuse. The close methods disable every button, and EnableButtons
 * restores them and re-checks energy. The play buttons follow the energy manager's check whenever
 * the shop raises its update event, and a finished level-start ad loads the level through the
 * level selection script.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class s_LevelCanvasScript : MonoBehaviour
{
    /// <summary>
    /// Performs the actual scene load when LoadLevel runs.
    /// </summary>
    public s_LevelSelection levelSelectionScript;
    /// <summary>
    /// Told which level to skip only when that level has an entry in the save data.
    /// </summary>
    public s_PremiumLevelSkip levelSkipScript;
    /// <summary>
    /// Its CheckEnergyAmount result decides whether both play buttons can be pressed.
    /// </summary>
    public s_EnergyManager energyManager;

    public Button playButton;
    public Button newPlayButton;
    public Button energyButton;
    public Button newEnergyButton;

    public TextMeshProUGUI levelName;
    public Image[] medals;
    public TextMeshProUGUI[] taskDescriptions;

    public TextMeshProUGUI bestTimeText;
    public TextMeshProUGUI bestJumpCountText;

    /// <summary>
    /// Zero scale collapses each popup part so it is not visible; used by SetScalesToZero.
    /// </summary>
    private Vector3 scaleZero = new Vector3(0, 0, 0);

    public GameObject statsPanel;
    public GameObject taskPanel;
    public GameObject backPanel;
    public GameObject playButtonPanel;

    public GameObject newLevelCanvas;

    public GameObject levelCanvas;
    public GameObject additionalTasks;

    public GameObject newOutOfEnergyCanvas;
    public GameObject OutOfEnergyCanvas;

    public Button backButton;
    public Button newClosePanelButton;
    public Button closePanelButton;

    /// <summary>
    /// Handlers are added while enabled and removed in OnDisable, so a finished level-start ad
    /// loads the level and a shop UI update re-checks energy only while this component is active.
    /// </summary>
    private void OnEnable()
    {
        s_AdManager.OnLevelStartAdFinished += LevelStartAdFinished;
        s_ShopController.updateUI += UpdateGUI;
    }

    private void OnDisable()
    {
        s_AdManager.OnLevelStartAdFinished -= LevelStartAdFinished;
        s_ShopController.updateUI -= UpdateGUI;

    }

    public void SetUpLevelInfo(int levelNumber)
    {
        // Animator bools persist, so a pop-down bool left true by an earlier close would still be
        // set when the popup reopens; both are cleared first.
        GetComponent<Animator>().SetBool("NewLevelPopDown", false);
        GetComponent<Animator>().SetBool("OldLevelPopDown", false);

        newLevelCanvas.SetActive(false);
        additionalTasks.SetActive(false);

        SetScalesToZero();

        // Turn on the canvas with the level number on it
        levelName.gameObject.SetActive(true);
        levelName.text = "Level " + levelNumber;

        // Find level in player data
        Level l = PlayerData.current.ReturnLevelByID(levelNumber);

        // If the level isn't null
        if (l != null)
        {
            additionalTasks.SetActive(true);

            // Set level to skip
            levelSkipScript.SetLevel(levelNumber);

            PlayLevelMenuAnimations("OldLevelPopUp");

            // Fill in descriptions
            Task[] t = l.GetTasksInLevel();

            // Exactly three tasks are shown, so both the level's task array and taskDescriptions
            // must hold at least three entries or indexing throws.
            for (int i = 0; i < 3; i++)
            {
                taskDescriptions[i].text = t[i].GetName();

                // Color is a struct, so the alpha is changed on a copy and assigned back;
                // completed tasks are fully opaque, incomplete ones half transparent.
                Color c = taskDescriptions[i].color;

                if (t[i].IsComplete())
                {
                    c.a = 1;
                    taskDescriptions[i].color = c;
                }
                else
                {
                    c.a = 0.5f;
                    taskDescriptions[i].color = c;
                }
            }

            // Each field shows "N/A" when the stored best is zero.
            UpdateBestTime(l.GetBestTime());
            UpdateBestJumpCount(l.GetBestJumpCount());
        }
        // if level is null, show new level canvas
        else
        {
            newLevelCanvas.SetActive(true);
            PlayLevelMenuAnimations("NewLevelPopUp");

            // Fill in descriptions
            for (int i = 0; i < 3; i++)
            {
                // Task names stay hidden for a level with no save entry; the best time and jump
                // texts are not updated in this branch.
                taskDescriptions[i].text = "???";
            }
        }
    }

    /// <summary>
    /// Closing path for the new-level popup; the buttons stay disabled until EnableButtons is
    /// called.
    /// </summary>
    public void LevelCanvasCloseAnimation()
    {
        DisableButtons();
        PlayLevelMenuAnimations("NewLevelPopDown");
    }

    public void LevelOldCloseAnimation()
    {
        DisableButtons();
        PlayLevelMenuAnimations("OldLevelPopDown");
    }

    /// <summary>
    /// The play buttons are not enabled here directly; UpdateGUI turns them on only when there is
    /// enough energy.
    /// </summary>
    public void EnableButtons()
    {
        newClosePanelButton.interactable = true;
        closePanelButton.interactable = true;
        backButton.interactable = true;
        UpdateGUI();
    }

    /// <summary>
    /// Blocks every button, both play buttons included, so nothing can be pressed while the popup
    /// is closing.
    /// </summary>
    private void DisableButtons()
    {
        newClosePanelButton.interactable = false;
        closePanelButton.interactable = false;
        playButton.interactable = false;
        newPlayButton.interactable = false;
        backButton.interactable = false;
    }

    private void SetScalesToZero()
    {
        // Reset level info canvas
        levelName.transform.localScale = scaleZero;
        newLevelCanvas.transform.localScale = scaleZero;
        statsPanel.transform.localScale = scaleZero;
        taskPanel.transform.localScale = scaleZero;
        backPanel.transform.localScale = scaleZero;
        playButtonPanel.transform.localScale = scaleZero;
    }

    /// <summary>
    /// Closes without an animation: clears both pop-down bools, collapses every part and turns off
    /// the level name and both extra canvases.
    /// </summary>
    public void CloseLevelCanvas()
    {
        DisableButtons();
        GetComponent<Animator>().SetBool("NewLevelPopDown", false);
        GetComponent<Animator>().SetBool("OldLevelPopDown", false);

        // Reset level info canvas
        SetScalesToZero();

        levelName.gameObject.SetActive(false);

        // Turn off other canvases
        additionalTasks.SetActive(false);
        newLevelCanvas.SetActive(false);
    }

    /// <summary>
    /// The name passed in is set as a bool, which stays true until set false; only the two pop-down
    /// bools are ever reset in this class.
    /// </summary>
    public void PlayLevelMenuAnimations(string trigger)
    {
        GetComponent<Animator>().SetBool(trigger, true);
    }

    public void UpdateBestTime(float bestTime)
    {
        // A best time of zero means none has been recorded.
        if (bestTime != 0)
        {
            // Minutes:seconds:milliseconds. For example, 75.25 gives "1:15:250" and 75.05 gives
            // "1:15:050".
            bestTimeText.text = string.Format("{0}:{1:00}:{2:000}", ((int)bestTime / 60), ((int)bestTime % 60), ((int)(bestTime * 1000) % 1000));
        }
        else
        {
            bestTimeText.text = "N/A";
        }
    }

    /// <summary>
    /// A count of zero means no jump record yet and shows "N/A".
    /// </summary>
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
    /// The play buttons' animators are switched along with interactability, so they only animate
    /// when the level can be played.
    /// </summary>
    public void UpdateGUI()
    {
        bool enough = energyManager.CheckEnergyAmount();

        playButton.interactable = enough;
        playButton.transform.GetComponent<Animator>().enabled = enough;

        newPlayButton.interactable = enough;
        newPlayButton.transform.GetComponent<Animator>().enabled = enough;
    }

    public void LoadLevel()
    {
        levelSelectionScript.LoadLevel();
    }

    /// <summary>
    /// The ad type is ignored; any finished level-start ad loads the level.
    /// </summary>
    public void LevelStartAdFinished(AdType type)
    {
        LoadLevel();
    }
}
