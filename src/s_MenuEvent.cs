using UnityEngine;
using TMPro;

/// <summary>
/// A one-time menu event placed in the scene; it raises menuEventTriggered when its condition is
/// met and it isn't yet completed in PlayerData.
/// </summary>
public class s_MenuEvent : MonoBehaviour
{
    public delegate void MenuEventDelegate(s_MenuEvent eventScript);

    public static event MenuEventDelegate menuEventTriggered;

    [Header("Event variables")]
    public MenuEventType eventType;
    public MenuEventTriggerType triggerType;
    public string eventTitle;
    public int premiumAmount;
    public int scrapAmount;
    public int jetpackAmount;
    public int orbitToolAmount;

    [Header("Event data")]
    public int eventID;
    bool isCompleted; //is the event completed
    MenuEvent thisEvent; //Playerdata class referrence for this event

    s_MenuEvent currentEventScript;
    public TextMeshProUGUI infoText;

    [Header("Trigger conditions")]
    public int highestLevel;
    public int medalsOwned;

    void Start()
    {
        CheckEventStatus();
    }

    void OnEnable()
    {
        // Re-checks after every closed event, so queued events show one after another.
        s_MenuEventManager.onMenuEventCompleted += CheckEventStatus;
    }

    void OnDisable()
    {
        s_MenuEventManager.onMenuEventCompleted -= CheckEventStatus;
    }

    //Check the status of the event, if it's not completed and player has watched intro, check trigger
    public void CheckEventStatus()
    {
        if (currentEventScript == null)
            currentEventScript = this;

        // Events stay dormant until the intro has been watched.
        if (PlayerData.current.HasPlayerWatchedIntro())
        {
            // Must run first so thisEvent is set before IsCompleted is called.
            CheckIfEventExist();

            if (!thisEvent.IsCompleted())
            {
                CheckTrigger();
            }
        }
    }

    //Check if the event's trigger conditions are met for an event
    public void CheckTrigger()
    {
        bool didEventTrigger = false;

        switch (triggerType)
        {
            case MenuEventTriggerType.NoTrigger:
                didEventTrigger = true;
                break;

            case MenuEventTriggerType.HighestLevelPassed:
                if (PlayerData.current.GetHighestLevelPassed() >= highestLevel)
                {
                    didEventTrigger = true;
                }
                break;

            case MenuEventTriggerType.MedalsOwned:
                if (PlayerData.current.GetTotalTaskPoints() >= medalsOwned)
                {
                    didEventTrigger = true;
                }
                break;

            default:
                break;
        }

        //If event triggered, call the event triggered delegate
        if (didEventTrigger)
        {
            // Throws NullReferenceException if no manager has subscribed.
            menuEventTriggered(currentEventScript);
        }
    }

    //Check if this event has already been triggered by the player
    void CheckIfEventExist()
    {
        MenuEvent menuEvent = PlayerData.current.ReturnMenuEventByID(eventID);
        if (menuEvent == null)
        {
            // The first check creates and stores a record for this ID, so later checks find it.
            MenuEvent newMenuEvent = new MenuEvent(eventID);
            PlayerData.current.AddMenuEvent(newMenuEvent);
            thisEvent = newMenuEvent;
        }
        else
            thisEvent = menuEvent;
    }

    public void SetEventAsCompleted()
    {
        // Assumes CheckEventStatus has already set thisEvent.
        thisEvent.SetAsCompleted();
    }
}
