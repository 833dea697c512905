/*
 * Opens one of two tutorial panels over a dark screen and remembers which one is open.
 * CloseTutorial then hides that same panel and sends the matching analytics event. The button that
 * shows the tutorial is hidden once a level is passed.
 */
using UnityEngine;

public class s_TutorialScript : MonoBehaviour
{
    public GameObject tutorialPanel, gotBoostPanel;
    public GameObject darkScreen;
    public GameObject showTutButton;
    public Animator tutorialAnimator;

    private JumpTutPanel currentPanel;

    private void OnEnable()
    {
        s_GameController.OnStateChange += OnStateChange;
    }
    private void OnDisable()
    {
        s_GameController.OnStateChange -= OnStateChange;
    }

    private void OnStateChange(GameState newState)
    {
        if (newState == GameState.PassedLevel)
        {
            showTutButton.SetActive(false);
        }
    }

    public void ShowExample()
    {
        OpenTutorialPanel(JumpTutPanel.DragExample);
    }

    public void OpenTutorialPanel(JumpTutPanel canvasToOpen)
    {
        darkScreen.SetActive(true);
        // Only the last opened panel is remembered. If a second panel is opened before closing the
        // first, the first one is not hidden by CloseTutorial.
        currentPanel = canvasToOpen;
        switch (canvasToOpen)
        {
            case JumpTutPanel.DragExample:
                tutorialPanel.SetActive(true);
                tutorialAnimator.SetTrigger("TutorialTrigger");
                break;
            case JumpTutPanel.GotBoost:
                gotBoostPanel.SetActive(true);
                break;
            default:
                break;
        }
    }

    public void CloseTutorial()
    {
        darkScreen.SetActive(false);
        // For a panel value not listed below, only the dark screen is removed.
        switch (currentPanel)
        {
            case JumpTutPanel.DragExample:
                s_AnalyticsManager.analyticsManager.TutorialEvent(TutorialAnalyticEvent.ClosedExampleWindow);
                tutorialPanel.SetActive(false);
                break;
            case JumpTutPanel.GotBoost:
                s_AnalyticsManager.analyticsManager.TutorialEvent(TutorialAnalyticEvent.ClosedBoostWindow);
                gotBoostPanel.SetActive(false);
                break;
            default:
                break;
        }

    }
}
