using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Singleton-style hub that turns game, ad, currency and tutorial events into Unity Analytics
/// custom events; every public entry point sends nothing while devMode is set.
/// </summary>
public class s_AnalyticsManager : MonoBehaviour
{
    //create s_AnalyticsManager instance
    public static s_AnalyticsManager analyticsManager = null;


    [SerializeField]
    public s_LevelTimer levelTimer;
    [SerializeField]
    //create instance of deathScript
    public s_PlayerDeath deathScript;

    //placeholder value for cause of death, which is grabbed in death script
    private string causeOfDeath = "";
    public float jumpCount = 0;

    private float levelTime;

    //Check if devMode is enabled in build settings
    //devMode disables analytics when set to true!
    [SerializeField]
    public bool devMode;

    private string currency;

    //level status and resource event variables
    private string resourceType; 
    private string resourceID;
    private string levelState;
    private int levelId;
    private int savedJumpCount;

    //Create s_GameController object
    //handles current level information
    s_GameController gameCont;

    //Initialized instance
    private void Awake()
    {
        // The last instance to wake wins; no check is made for an existing instance.
        analyticsManager = this;
        // Awake runs before any Start, so the global Analytics switch is set before other scripts
        // can report.
        if (devMode)
        { //used to disable analytics during development, sets devmode in build settings to true.
            Analytics.enabled = false;
            Analytics.deviceStatsEnabled = false;
        } else
        {
            Analytics.enabled = true;
            Analytics.deviceStatsEnabled = true;
        }

       
    }

    /// <summary>
    /// The game controller is read in Start rather than Awake so its own singleton has had a chance
    /// to be set.
    /// </summary>
    private void Start()
    {
       //initialize current level
        gameCont =  s_GameController.gameControllerSingleton;
       
    }

    //Subscribe to GameState Event system enent system
    //Subscribed actions are called upon invoking the OnStateChange Event.
    private void OnEnable()
    {
        // Subscribing in OnEnable and removing in OnDisable keeps the static events from holding a
        // disabled manager.
        s_GameController.OnStateChange += LevelStatus;
        s_AdManager.OnAdStatus += AdAnalytics;
    }

    //Delegate GameState Event system enent system
    //Subscribed actions are called upon invoking the OnStateChange Event.
    private void OnDisable()
    {
        s_GameController.OnStateChange -= LevelStatus;
        s_AdManager.OnAdStatus -= AdAnalytics;
    }

    //automatically started when invoking Game State change event
    //switch case to check for and send status upon error generated in game.
    //SendLevelStatus(String state) method invoked to send status to Unity.
    public void LevelStatus(GameState newState)
    {
       if (!devMode)
        {
            switch (newState)
            {
                case GameState.PassedLevel:
                    levelState = "Passed";
                    SendLevelStatus(levelState);
                    break;
                case GameState.FailedLevel:
                    // The death script is fetched here each time, so the inspector value is
                    // replaced by the current instance.
                    deathScript = s_PlayerDeath.instance;
                    causeOfDeath = deathScript.currentCause.ToString();
                    // Produces values such as "Failed:" plus the cause name, so each cause shows
                    // as its own state.
                    levelState = ("Failed:" + causeOfDeath);
                    SendLevelStatus(levelState);
                    break;
                case GameState.RestartLevel:
                    levelState = "Restart";
                    SendLevelStatus(levelState);
                    break;
                default:
                    break;
            }
        }
    }

    //invoked in LevelStatus() method, takes generated error as parameter
    //Creats Player Data Dictionary
    public void SendLevelStatus(string state) { 
        
        if (!devMode)
        {
            // GetLevel must run first so levelId and jumpCount describe the current level, not the
            // previous event.
            GetLevel();

            GetLevelTime();

            // Event names are per level, e.g. level 3 logs to "Level_3".
            Analytics.CustomEvent("Level_" + levelId, new Dictionary<string, object>
                   {
                         { "State", state},  //State of level (passed, failed, quit)
                        { "Jumps", jumpCount}, //Amount of jumps made when the state was triggered
                        { "Time", levelTime} //Time passed when state was triggered, starts from when player enters the play screen (be it tutorial or level zero).
                    }
             );
        }
        
    }

    /// <summary>
    /// Takes the level number explicitly instead of reading the controller, so it can be logged
    /// before the level is current.
    /// </summary>
    public void LevelStarted(int lvl)
    {
        if (!devMode)
        {
            // A single shared event lets every level start feed one funnel; the per-level event
            // below records the same start.
            Analytics.CustomEvent("Levels_Started",
              new Dictionary<string, object>
              {
                   { "Level", lvl.ToString()}//shows what player started, use in funnel
               });

            Analytics.CustomEvent("Level_" + lvl,
               new Dictionary<string, object>
               {
                        { "State", ("Started")} //Player entered level
               });
        }
    }

    public void LevelQuit()
    {
        if (!devMode)
        {
            // Refreshes level, jump count and timer so the quit snapshot matches the moment of
            // quitting.
            GetLevel(); 
            GetLevelTime();
            Analytics.CustomEvent("Level_" + levelId, new Dictionary<string, object>
               {
                         { "State", ("Quit")},  //State of level (passed, failed, quit)
                        { "Jumps", jumpCount}, //Amount of jumps made when the state was triggered
                        { "Time", levelTime} //Time passed when state was triggered, starts from when player enters the play screen (be it tutorial or level zero).
                    });
        }
    }
    //Task status 
    public void LevelTaskCompleted(string taskName)
    {
        if (!devMode)
        {
            GetLevel();
            Analytics.CustomEvent("Level_" + levelId, new Dictionary<string, object>
               {
                   { "Task", taskName},  //name of completed task
               });
        }
    }

    //method invoked when new scrap resource sink event triggered.
    //has been registered in respective caller script. invoked with the argument of ScrapSink type.
    //parameters are the type and amount of scrap.
    public void ScrapSinkEvents(ScrapSink scrapSink, float amount)
    {
        if (!devMode)
        {
            // resourceID is a field kept between calls, so an unmatched value reuses the previous
            // name.
            switch (scrapSink)
            {
                case ScrapSink.ScrapSinkGacha:
                    resourceID = "Gacha";
                    break;
                case ScrapSink.ScrapSinkJetpack:
                    resourceID = "Jetpack";
                    break;
                case ScrapSink.ScrapSinkOrbit:
                    resourceID = "OrbitTool";
                    break;
                case ScrapSink.ScrapSinkChest:
                    resourceID = "Chest";
                    break;
                default:
                    break;
            }

            // Each spend is logged twice: a per-sink event and a shared event carrying the sink
            // name.
            Analytics.CustomEvent("ScrapSink:" + resourceID, new Dictionary<string, object>
             {
                 { "Amount", amount}
             });


            Analytics.CustomEvent("ScrapSink", new Dictionary<string, object>
            {
                { "Sink", resourceID},
                 { "Amount", amount}
            });
        }
    }

    /// <summary>
    /// Purchased scrap is kept out of ScrapSourceEvents and logged only under its IAP event names.
    /// </summary>
    public void ScrapIAPEvent(ScrapSource scrapSource, float amount)
    {
        if (!devMode)
        {
            switch (scrapSource)
            {
                case ScrapSource.ScrapSourceIAP:
                    Analytics.CustomEvent("ScrapSource:IAP", new Dictionary<string, object>
                    {
                        { "Amount", amount}
                    });
                    break;
                case ScrapSource.ScrapSourcePremiumIAP:
                    Analytics.CustomEvent("ScrapSource:premiumIAP", new Dictionary<string, object>
                    {
                        { "Amount", amount}
                    });
                    break;
                default:
                    break;
            }
        }
    }

    //method invoked when new scrap resource source event triggered.
    //has been registered in respective caller script. invoked with the argument of ScrapSource type.
    //parameters are the type and amount of scrap.
    public void ScrapSourceEvents(ScrapSource scrapSource, float amount)
    {
        if (!devMode)
        {
            switch (scrapSource)
            {
                case ScrapSource.ScrapSourceLevel:
                    // Only level scrap is also added to the per-level event, so the level must be
                    // refreshed for this case alone.
                    GetLevel();
                    resourceID = "LevelScrap";
                    Analytics.CustomEvent("Level_" + levelId, new Dictionary<string, object>
               {
                   { "Scrap", amount}
               });
                    break;
                case ScrapSource.ScrapSourceTask:
                    resourceID = "Task";
                    break;
                case ScrapSource.ScrapSourceDoubleAd:
                    resourceID = "DoubleAd";
                    break;
                case ScrapSource.ScrapSourceDailyGift:
                    resourceID = "DailyGift";
                    break;
                case ScrapSource.ScrapSourceRecoverAd:
                    resourceID = "RecoverAd";
                    break;
                case ScrapSource.ScrapSourceEventReward:
                    resourceID = "EventReward";
                    break;
                case ScrapSource.ScrapSourceAchi:
                    resourceID = "AchiReward";
                    break;
                default:
                    break;
            }

            Analytics.CustomEvent("ScrapSource:" + resourceID, new Dictionary<string, object>
             {
                 { "Amount", amount}
             });


            Analytics.CustomEvent("ScrapSource", new Dictionary<string, object>
            {
                { "Source", resourceID},
                 { "Amount", amount}
            });
        }
    }

    //method invoked when new premium resource source event triggered.
    //has been registered in respective caller script. invoked with the argument of PremiumSource type.
    //parameters are the type and amount of scrap.
    public void PremiumIAPEvent(PremiumSource premiumSource, float amount)
    {
        if (!devMode)
        {
            switch (premiumSource)
            {
                case PremiumSource.PremiumSourceIAP:
                    Analytics.CustomEvent("PremiumSource:IAP", new Dictionary<string, object>
                    {
                        { "Amount", amount}
                    });
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Mirrors the scrap source logging: a shared event and one named per source.
    /// </summary>
    public void PremiumSourceEvents(PremiumSource premiumSource, float amount)
    {
        if (!devMode)
        {
            switch (premiumSource)
            {
                case PremiumSource.PremiumSourceDailyGift:
                    resourceID = "DailyGift";
                    break;
                case PremiumSource.PremiumSourceEventReward:
                    resourceID = "EventReward";
                    break;
                case PremiumSource.PremiumSourceAchi:
                    resourceID = "AchiReward";
                    break;
                default:
                    break;
            }

            Analytics.CustomEvent("PremiumSource", new Dictionary<string, object>
            {
                { "Source", resourceID},
                 { "Amount", amount}
            });
            Analytics.CustomEvent("PremiumSource:" + resourceID, new Dictionary<string, object>
             {
                 { "Amount", amount}
             });
        }
    }

    public void PremiumSinkEvents(PremiumSink premiumSink, float amount)
    {
        if (!devMode)
        {
            switch (premiumSink)
            {
                case PremiumSink.PremiumSinkScrapIAP:
                    resourceID = "Scrap";
                    break;
                case PremiumSink.PremiumSinkLevelSkip:
                    resourceID = "LevelSkip";
                    break;
                case PremiumSink.PremiumSinkScrapMagnet:
                    resourceID = "ScrapMagnet";
                    break;
                case PremiumSink.PremiumSinkScrapBoost:
                    resourceID = "ScrapBoost";
                    break;
                case PremiumSink.PremiumSinkEnergy:
                    resourceID = "Energy";
                    break;
                case PremiumSink.PremiumSinkMaxEnergy:
                    resourceID = "MaxEnergy";
                    break;
                case PremiumSink.PremiumSinkDoubleScrap:
                    resourceID = "DoubleScrap";
                    break;
                case PremiumSink.PremiumSinkScrapRecovery:
                    resourceID = "ScrapRecovery";
                    break;
                case PremiumSink.PremiumSinkContinue:
                    resourceID = "Continue";
                    break;
                default:
                    break;
            }
            Analytics.CustomEvent("PremiumSink:" + resourceID, new Dictionary<string, object>
   {
       { "Amount", amount}
   });

            Analytics.CustomEvent("PremiumSink", new Dictionary<string, object>
            {
                { "Sink", resourceID},
                 { "Amount", amount}
            });
        }
    }


    //Context of level skip used to determine funnel is in here, rest of analytics is in TemplateLevel
    public void LevelSkipEvent(int lvl)
    {
        if (!devMode)
        {
            Analytics.CustomEvent("LevelSkip", new Dictionary<string, object>
            {
                { "Level", lvl}
            });
        }
    }

    //Analytics for powerups is consumable.
    public void ConsumableSourceEvents(ConsumableSource consumableSource, float amount)
    {
        if (!devMode) { 
       switch (consumableSource)
            {
                case ConsumableSource.JetpackScrap:
                    resourceID = "Jetpack";
                    break;
                case ConsumableSource.OrbitScrap:
                    resourceID = "OrbitTool";
                    break;
                case ConsumableSource.JetpackSourceEventReward:
                    resourceID = "EventReward";
                    break;
                case ConsumableSource.OrbitToolSourceEventReward:
                    resourceID = "EventReward";
                    break;
                default:
                    break;
            }
            // Only scrap purchases count as bought power-ups; event rewards set a name but send
            // nothing.
            if(consumableSource == ConsumableSource.JetpackScrap || consumableSource == ConsumableSource.OrbitScrap)
            {
                Analytics.CustomEvent("PowerUpBought", new Dictionary<string, object>
                    {
                        { "PowerUp", resourceID},

                    });
            }
        }
    }
    public void ConsumableSinkEvents(ConsumableSink consumableSink, float amount)
    {
        if (!devMode)
        {
            // Refreshes levelId so the per-power-up event records where it was used.
            GetLevel();
            switch (consumableSink)
            {
                case ConsumableSink.JetpackSink:
                    resourceID = "Jetpack";
                    break;
                case ConsumableSink.OrbitSink:
                    resourceID = "OrbitTool";
                    break;
                default:
                    break;
            }

            Analytics.CustomEvent("PowerUpUsed", new Dictionary<string, object>
            {
                { "PowerUp", resourceID},
            });

            Analytics.CustomEvent("PowerUpUsed:"+resourceID, new Dictionary<string, object>
            {
                   { "Level", levelId}
            });
        }
    }
    /// <summary>
    /// Premium activations share the PowerUpUsed event with consumables, told apart only by name.
    /// </summary>
    public void PremiumPowerUpEvents(PremiumPupActivation premiumPup)
    {
        if (!devMode)
        {
            switch (premiumPup)
            {
                case PremiumPupActivation.ScrapBoostActivation:
                    resourceID = "ScrapBoost";
                    break;
                case PremiumPupActivation.ScrapMagnetActivation:
                    resourceID = "ScrapMagnet";
                    break;
                case PremiumPupActivation.ScrapRecoveryActivation:
                    resourceID = "ScrapRecovery";
                    break;
                default:
                    break;
            }

            Analytics.CustomEvent("PowerUpUsed", new Dictionary<string, object>
            {
                { "PowerUp", resourceID},

            });
        }
    }


    //Context of GetLevel is that it's used to set variable and fix number readout in analytics.
    //Level variable is for overview
    public void GetLevel()
    {
        // Reads the controller singleton directly but jump count through gameCont, so it must run
        // after Start.
        levelId = s_GameController.gameControllerSingleton.currentLevelID;
        jumpCount = gameCont.jumpCount;
    }
    //gets time stamp in seconds, used in levelstatus.
    public void GetLevelTime()
    {
        // levelTimer must be set in the inspector; the value is in seconds.
        levelTime = levelTimer.GetTime();
    }


    //Use of AdAnalytics is zone name and total ad impression

    //subscribed to AdEvent trigger (AdManager), called when ad is requested.
    //logs total amount of ad impressions requested ingame.
    //logs the same to defined ad zone when triggered.
    //zones are Unity defined zones.
    public void AdAnalytics(AdStatus adStatus, string zoneId)
    {
        // Logs every ad status change, both as a total count and per zone.
        if (!devMode)
        {
            //General marker to gauge total amount of impressions during a play session
            Analytics.CustomEvent("Ad", new Dictionary<string, object>
            {
                {           "ZoneID", zoneId }
            });
            
            //This log zone name and its impression count, can see if any changes or patterns are shown after new release of patch, platform fee placement of ads etc
            Analytics.CustomEvent("Ad:" + zoneId, new Dictionary<string, object>
           {
                        { "Status", adStatus}
           });
        }
        
    }

    public void AchievementAnalytics(AchiAnalyticEvent achiEvent, string achiKey)
    {
        if (!devMode)
        {
            switch (achiEvent)
            {
                // Completion records the key; claim and menu-open record only the state, without a
                // key.
                case AchiAnalyticEvent.AchiCompleted:
                    Analytics.CustomEvent("Achievement", new Dictionary<string, object>
                    {
                        {
                            "Key", achiKey
                        }
                    });
                    break;
                case AchiAnalyticEvent.AchiClaimed:
                    Analytics.CustomEvent("Achievement", new Dictionary<string, object>
                    {
                        {
                            "State", achiEvent
                        }
                    });
                    break;
                case AchiAnalyticEvent.AchiMenuOpened:
                    Analytics.CustomEvent("Achievement", new Dictionary<string, object>
                    {
                        {
                            "State", achiEvent
                        }
                    });
                    break;

                default:
                    break;
            }
        }
    }

    public void ShopEvent(ShopAnalyticEvent shopEvent)
    {
        if (!devMode)
        {
            Analytics.CustomEvent("ShopEvent", new Dictionary<string, object>
            {
                {           "Event", shopEvent }
            });
        }
    }

    public void TutorialEvent(TutorialAnalyticEvent tutEvent)
    {
        if (!devMode)
        {
            // Jump count is read before sending so the tutorial step events carry the current
            // value.
            jumpCount = s_GameController.gameControllerSingleton.jumpCount;

            Analytics.CustomEvent("TutorialEvent", new Dictionary<string, object>
            {
                {           "Event", tutEvent }
            });

            switch (tutEvent)
            {
                case TutorialAnalyticEvent.GotJumpBoost:
                    Analytics.CustomEvent("TutorialEvent:JumpBoost", new Dictionary<string, object>
                    {
                        {
                            "JumpCount", jumpCount
                        }
                    });
                    break;
                case TutorialAnalyticEvent.ReachedSecondPlanet:
                    Analytics.CustomEvent("TutorialEvent:SecondPlanet", new Dictionary<string, object>
                    {
                        {
                            "JumpCount", jumpCount
                        }
                    });
                    break;
                case TutorialAnalyticEvent.TutorialCompleted:
                    Analytics.CustomEvent("TutorialEvent:Completed", new Dictionary<string, object>
                    {
                        {
                            "JumpCount", jumpCount
                        }
                    });
                    break;
                default:
                    break;
            }
        }
    }
}
