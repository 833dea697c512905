/*
 * Shows one menu or tutorial event at a time in a shared panel. It listens to
 * s_MenuEvent.menuEventTriggered and s_TutorialEvent.onTutorialMenuEvent, and the eventInProgress
 * flag drops any trigger that arrives while an event is shown. Rewarded and info events fill the
 * panel and open it, while chapter-end events are completed, saved and passed to the game
 * controller. Closing the panel through ToggleEventPanels calls EventCompleted, which hides the
 * texts, clears the flag and raises onMenuEventCompleted so event scripts re-check their triggers.
 */
using TMPro;
using UnityEngine;

public class s_MenuEventManager : MonoBehaviour
{
    public delegate void MenuEventCompleted();

    public static event MenuEventCompleted onMenuEventCompleted;

    [Header("Event title")]
    public TextMeshProUGUI eventTitle;

    [Header("Event texts")]
    public TextMeshProUGUI premiumAmount;
    public TextMeshProUGUI scrapAmount;
    public TextMeshProUGUI jetpackAmount;
    public TextMeshProUGUI orbitToolAmount;
    public TextMeshProUGUI infoText;

    [Header("Event objects")]
    public GameObject eventClosePanel;
    public GameObject eventPanel;

    //Is an event in progress currently
    bool eventInProgress;

    void OnEnable()
    {
        s_MenuEvent.menuEventTriggered += MenuEventTriggered;
        s_TutorialEvent.onTutorialMenuEvent += TutorialEventTriggered;
    }

    void OnDisable()
    {
        s_MenuEvent.menuEventTriggered -= MenuEventTriggered;
        s_TutorialEvent.onTutorialMenuEvent -= TutorialEventTriggered;
    }

    //Event triggered
    public void MenuEventTriggered(s_MenuEvent eventScript)
    {
        //If no event in progress yet
        if (!eventInProgress)
        {
            // The flag is set before the event is handled, so events raised while this one is open
            // are ignored rather than queued. They get another chance when their scripts re-check
            // after onMenuEventCompleted.
            eventInProgress = true;
            Debug.Log("eventTitle: " + eventScript.eventTitle);

            //Check event type for event
            switch (eventScript.eventType)
            {
                case MenuEventType.RewardedEvent:
                    SetRewardedEvent(eventScript);
                    break;
                case MenuEventType.InfoEvent:
                    SetInfoEvent(eventScript);
                    break;
                // The ChapterEnd path never opens the panel, so eventInProgress stays true until
                // something calls EventCompleted.
                case MenuEventType.ChapterEnd:
                    ChapterEndEvent(eventScript);
                    break;
                default:
                    break;
            }
        }
    }

    public void TutorialEventTriggered(s_TutorialEvent tutorialScript)
    {
        if(!eventInProgress)
        {
            eventInProgress = true;
            Debug.Log("tutorialTitle: " + tutorialScript.tutorialTitle);

            eventTitle.text = tutorialScript.tutorialTitle;
            infoText.gameObject.SetActive(true);
            // The body text is copied from the tutorial's own TextMeshPro text. Unlike info
            // events, the tutorial is not marked completed here; SetTutorialAsActive only stops
            // its energy trigger from asking for the panel again.
            infoText.text = tutorialScript.infoText.text;

            tutorialScript.SetTutorialAsActive();
            ToggleEventPanels();
        }
    }

    //Reset and set the texts for events informational type of event
    public void SetInfoEvent(s_MenuEvent eventScript)
    {
        eventTitle.text = eventScript.eventTitle;

        infoText.gameObject.SetActive(true);
        infoText.text = eventScript.infoText.text;

        // Info events are marked completed as soon as they are shown but, unlike rewarded events,
        // are not saved here.
        eventScript.SetEventAsCompleted();

        ToggleEventPanels();
    }

    //Reset and set the texts and player reward variables for events which have rewards
    public void SetRewardedEvent(s_MenuEvent eventScript)
    {
        eventTitle.text = eventScript.eventTitle;

        // Each positive amount is shown, credited to PlayerData and reported to analytics. Zero or
        // negative amounts are skipped entirely.
        if (eventScript.premiumAmount > 0)
        {
            premiumAmount.text = eventScript.premiumAmount.ToString();
            premiumAmount.gameObject.SetActive(true);
            PlayerData.current.AddPremiumCurrency(eventScript.premiumAmount);
            s_AnalyticsManager.analyticsManager.PremiumSourceEvents(PremiumSource.PremiumSourceEventReward, eventScript.premiumAmount);
        }
        if (eventScript.scrapAmount > 0)
        {
            scrapAmount.text = eventScript.scrapAmount.ToString();
            scrapAmount.gameObject.SetActive(true);
            PlayerData.current.AddScrapPoints(eventScript.scrapAmount);
            s_AnalyticsManager.analyticsManager.ScrapSourceEvents(ScrapSource.ScrapSourceEventReward, eventScript.scrapAmount);
        }
        if (eventScript.jetpackAmount > 0)
        {
            jetpackAmount.text = eventScript.jetpackAmount.ToString();
            jetpackAmount.gameObject.SetActive(true);
            PlayerData.current.AddJetpackCharges(eventScript.jetpackAmount);
            s_AnalyticsManager.analyticsManager.ConsumableSourceEvents(ConsumableSource.JetpackSourceEventReward, eventScript.jetpackAmount);
        }
        if (eventScript.orbitToolAmount > 0)
        {
            orbitToolAmount.text = eventScript.orbitToolAmount.ToString();
            orbitToolAmount.gameObject.SetActive(true);
            PlayerData.current.AddOrbitToolCharges(eventScript.orbitToolAmount);
            s_AnalyticsManager.analyticsManager.ConsumableSourceEvents(ConsumableSource.OrbitToolSourceEventReward, eventScript.orbitToolAmount);
        }

        //Set event as completed
        eventScript.SetEventAsCompleted();
        // Saved after the completion flag is set, so the save captures both the credited rewards
        // and the completed state.
        SaveLoadData.Save();
        ToggleEventPanels();
    }

    public void ChapterEndEvent(s_MenuEvent eventScript)
    {
        eventScript.SetEventAsCompleted();
        SaveLoadData.Save();
        s_GameController.gameControllerSingleton.ShowChapterOneEnd();
    }

    public void EventCompleted()
    {
        // The texts are hidden so the next event starts from a blank panel. The flag is cleared
        // before listeners are notified, so their re-checks can start a new event.
        DisableAll();
        eventInProgress = false;
        onMenuEventCompleted();
    }

    public void ToggleEventPanels()
    {
        // Both panels flip from the event panel's current state, so the same method opens an event
        // and, when the panel was already open, closes it and finishes the event.
        bool isEventPanelActive = eventPanel.activeInHierarchy;

        eventPanel.SetActive(!isEventPanelActive);
        eventClosePanel.SetActive(!isEventPanelActive);

        if (isEventPanelActive)
            EventCompleted();
    }

    public void DisableAll()
    {
        premiumAmount.gameObject.SetActive(false);
        scrapAmount.gameObject.SetActive(false);
        jetpackAmount.gameObject.SetActive(false);
        orbitToolAmount.gameObject.SetActive(false);
        infoText.gameObject.SetActive(false);
    }
}
