/*
 * Runs a three-step energy tutorial driven by UI buttons. A tutorial event of the energy type
 * starts it, the shop button advances it, then the energy-refill button advances it, and the third
 * step raises the completion event. Each button handler advances only when the shared phase
 * counter matches its step, so presses out of order are ignored.
 */
using UnityEngine;

public class s_EnergyTutorial : MonoBehaviour
{
    public delegate void EnergyTutorialDelegate();
    public static event EnergyTutorialDelegate onEnergyTutorialComplete;

    public GameObject shopExclamationMark;
    public Animator shopButtonAnimator;
    public GameObject darkScreen;
    
    /// <summary>
    /// 0 means not started, 1 means the shop button is highlighted, 2 means the highlight is
    /// cleared and the tutorial awaits a refill, and 3 means complete.
    /// </summary>
    private int phase = 0;
    private bool tutorialActive = false;

    private void OnEnable()
    {
        s_TutorialEvent.onStartTutorialEvent += StartTutorial;
    }

    private void OnDisable()
    {
        s_TutorialEvent.onStartTutorialEvent -= StartTutorial;
    }

    public void StartTutorial(s_TutorialEvent tutorialScript)
    {
        // tutorialActive keeps a repeated start event from advancing the phase again.
        if (tutorialScript.tutorialType == TutorialEventType.EnergyTutorial && !tutorialActive)
        {
            tutorialActive = true;
            ContinueTutorial();
        }
    }

    public void ShopButtonPressed()
    {
        if (phase == 1)
        {
            ContinueTutorial();
        }
    }

    public void EnergyRefillButtonPressed()
    {
        if (phase == 2)
        {
            ContinueTutorial();
        }
    }

    public void ContinueTutorial()
    {
        phase += 1;

        // Each call moves one step; calls past phase 3 increment the counter and do nothing else.
        if (phase == 1)
        {
            TutorialPhaseOne();
        }
        else if (phase == 2)
        {
            TutorialPhaseTwo();
        }
        else if (phase == 3)
        {
            EndTutorial();
        }
    }

    void TutorialPhaseOne()
    {
        shopExclamationMark.SetActive(true);
        shopButtonAnimator.SetBool("InUse", true);
        darkScreen.SetActive(true);
    }

    void TutorialPhaseTwo()
    {
        shopExclamationMark.SetActive(false);
        shopButtonAnimator.SetBool("InUse", false);
        darkScreen.SetActive(false);
    }

    void EndTutorial()
    {
        onEnergyTutorialComplete();
    }
}
