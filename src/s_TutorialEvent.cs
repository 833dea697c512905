/*
 * Tracks one tutorial step, stored as a MenuEvent in PlayerData under eventID. Once the intro has
 * been watched, each status check finds or creates that record and, if it is not completed, tests
 * the trigger for this tutorial's type. Zoom and jump tutorials always trigger. The energy
 * tutorial triggers only at zero energy, and it also asks s_MenuEventManager to show its panel.
 * Completion comes from the matching tutorial script's complete event, and re-checks run whenever
 * a menu event finishes.
 */
using TMPro;
using UnityEngine;

public class s_TutorialEvent : MonoBehaviour
{
    public delegate void TutorialEventDelegate(s_TutorialEvent tutorialScript);

    public static event TutorialEventDelegate onStartTutorialEvent;
    public static event TutorialEventDelegate onTutorialMenuEvent;

    [Header("Event variables")]
    public TutorialEventType tutorialType;

    [Header("Event data")]
    public string tutorialTitle;
    public int eventID;
    public TextMeshProUGUI infoText;
    bool isCompleted; //is the event completed
    MenuEvent thisEvent; //Playerdata class referrence for this event

    s_TutorialEvent currentTutorialScript;
    bool isTutorialActive;

    private void Start()
    {
       CheckEventStatus();
    }

    private void OnEnable()
    {
        s_MenuEventManager.onMenuEventCompleted += CheckEventStatus;

        // Only the completion event that matches tutorialType is subscribed, so each component
        // reacts to its own tutorial alone.
        if (tutorialType == TutorialEventType.ZoomTutorial)
            s_TutorialZoomButton.onZoomTutorialComplete += SetEventAsCompleted;

        if (tutorialType == TutorialEventType.EnergyTutorial)
            s_EnergyTutorial.onEnergyTutorialComplete += SetEventAsCompleted;

        if (tutorialType == TutorialEventType.JumpTutorial)
            s_JumpTutorial.onJumpTutorialComplete += SetEventAsCompleted;
    }

    private void OnDisable()
    {
        s_MenuEventManager.onMenuEventCompleted -= CheckEventStatus;

        if (tutorialType == TutorialEventType.ZoomTutorial)
            s_TutorialZoomButton.onZoomTutorialComplete -= SetEventAsCompleted;

        if (tutorialType == TutorialEventType.EnergyTutorial)
            s_EnergyTutorial.onEnergyTutorialComplete -= SetEventAsCompleted;

        if (tutorialType == TutorialEventType.JumpTutorial)
            s_JumpTutorial.onJumpTutorialComplete -= SetEventAsCompleted;
    }

    public void CheckEventStatus() //Check if the event is completed, log the variable if a MenuEvent object doesn't already exist in PlayerData, and then checking the trigger condition.
    {
        if (currentTutorialScript == null)
            currentTutorialScript = this;

        if (PlayerData.current.HasPlayerWatchedIntro()) //If player has watched intro
        {
            CheckIfEventExist();

            if (!thisEvent.IsCompleted()) //if event is not completed, check trigger condition
            {
                CheckTrigger();
            }
        }     
    }

    public void CheckTrigger()
    {
        bool didEventTrigger = false;

        switch (tutorialType)
        {
            case TutorialEventType.ZoomTutorial:
                didEventTrigger = true;
                break;

            case TutorialEventType.JumpTutorial:
                didEventTrigger = true;
                break;

            case TutorialEventType.EnergyTutorial:
                // isTutorialActive becomes true once the manager shows the panel. After that,
                // checks at zero energy still raise onStartTutorialEvent but do not request the
                // panel again.
                if (PlayerData.current.energyAmount == 0)
                {
                    if (!isTutorialActive)
                        onTutorialMenuEvent(currentTutorialScript);

                    didEventTrigger = true;
                }
                break;

            default:
                break;
        }

        //If event triggered, call the event triggered delegate
        if (didEventTrigger && onStartTutorialEvent != null)
        {
            onStartTutorialEvent(currentTutorialScript);
        }
    }

    void CheckIfEventExist()
    {
        MenuEvent menuEvent = PlayerData.current.ReturnMenuEventByID(eventID);
        // The record is created on first check and added to PlayerData, so thisEvent is set before
        // IsCompleted or SetEventAsCompleted use it.
        if (menuEvent == null)
        {
            MenuEvent newMenuEvent = new MenuEvent(eventID);
            PlayerData.current.AddMenuEvent(newMenuEvent);
            thisEvent = newMenuEvent;
        }
        else
            thisEvent = menuEvent;
    }

    /// <summary>
    /// This relies on thisEvent, which only CheckEventStatus sets, and only after the intro has
    /// been watched.
    /// </summary>
    public void SetEventAsCompleted()
    {
        thisEvent.SetAsCompleted();
    }

    public void SetTutorialAsActive()
    {
        isTutorialActive = true;
    }

}
