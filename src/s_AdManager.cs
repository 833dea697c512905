/*
 * Keeps one ad controller alive across scenes and routes each ad request to one of two networks.
 * The energy ad goes to a Chartboost rewarded video, and the other rewarded types go to Unity Ads
 * placements whose IDs and cooldown minutes are set in the inspector. The zoneId field holds the
 * placement of the last show, and the completion handlers read it to decide which reward events to
 * raise. A finished reward raises OnRewardedAdFinished and then a type-specific event, while
 * OnAdStatus reports start, finish, skip or failure. Interstitials are shown between levels when
 * the player's ad setting is on.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using ChartboostSDK;

public class s_AdManager : MonoBehaviour
{
    [SerializeField]
    private bool testMode = false;
    public static s_AdManager adManager;
    public bool usingUnityAds;
    /// <summary>
    /// Set only by AdAvailable. ShowRewardedAd reads it, so a Unity ad is shown only when the last
    /// availability check reported ready.
    /// </summary>
    private bool unityAdsReady;
    public bool usingChartboostAds;
    private bool chartboostAdsReady;
    /// <summary>
    /// The placement of the ad most recently shown. The result handlers read it after the ad
    /// closes, so starting another ad before then changes which rewards fire.
    /// </summary>
    private string zoneId;
    private AdType adType;
    
    public string doubleScrapZoneId;
    public float doubleScrapCooldownInMinutes;
    public string scrapResetZoneId;
    public float scrapResetCooldownInMinutes;
    public string scrapRecoverZoneId;
    public float scrapRecoverCooldownInMinutes;
    public string dailyGiftZoneId;
    public float dailyGiftCooldownInMinutes;
    public string levelStartZoneId;
    public float levelStartCooldownInMinutes;
    public string scrapBoostZoneId;
    public float scrapBoostCooldownInMinutes;
    public string scrapMagnetZoneId;
    public float scrapMagnetCooldownInMinutes;
    
    static int playCount;

    public bool nonrewardedAdsActive;

    [SerializeField]
    private string androidGameId = "YOUR_UNITY_ADS_GAME_ID";

    public delegate void AdFinished(AdType adType);
    public delegate void AdState(AdStatus adStatus, string type);

    public static event AdFinished OnRewardedAdFinished;
    public static event AdFinished OnDoubleScrapAdFinished;
    public static event AdFinished OnScrapResetAdFinished;
    public static event AdFinished OnDailyGiftAdFinished;
    public static event AdFinished OnScrapRecoverAdFinished;
    public static event AdFinished OnLevelStartAdFinished;
    public static event AdFinished OnBoostAdFinished;
    public static event AdFinished OnMagnetAdFinished;
    public static event AdFinished OnEnergyAdFinished;
    public static event AdState OnAdStatus;

    void Awake()
    {
        // This runs before the duplicate check, and Destroy takes effect at the end of the frame.
        // A duplicate therefore still runs the rest of Awake, but it never becomes adManager.
        DontDestroyOnLoad(this.gameObject);

        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }
        else
        {
            adManager = this;
        }
        Chartboost.setAutoCacheAds(true);


        //Get user's current ad status
        nonrewardedAdsActive = PlayerData.current.adsEnabled;
    }
    
    void Start()
    {
        string gameId = null;
        // Overrides the serialized field, so initialization always runs with test mode off.
        testMode = false;

        //platform-dependent gameId
        gameId = androidGameId;

        //Check if unity ads initialized
        if (Advertisement.isSupported && !Advertisement.isInitialized)
        {
            Advertisement.Initialize(gameId, testMode);
        }
        if (usingChartboostAds)
        {
            // Both Chartboost formats are cached up front, so the first request may already find
            // an ad ready.
            Chartboost.cacheInterstitial(CBLocation.HomeScreen);
            Chartboost.cacheRewardedVideo(CBLocation.HomeScreen);
        }
    }

    void OnEnable()
    {
        s_GameController.OnMenuLoad += ShowAdBetweenLevels;
    }
    void OnDisable()
    {
        s_GameController.OnMenuLoad -= ShowAdBetweenLevels;
    }

    public void ShowAdBetweenLevels()
    {
        //Show simple injected ad at the level end (Chartboost Interstitial)
        if (nonrewardedAdsActive)
        {
            ShowInterstitial();
        }
    }

    /// <summary>
    /// The handler unhooks itself before granting the reward, so one subscription yields one
    /// reward. The location and reward amount are not used.
    /// </summary>
    private void didCompleteRewardedVideo(CBLocation location, int reward)
    {
        Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
        ChartboostAdCompleted();
    }

    #region Chartboost Ads
    public void ShowInterstitial()
    {
        // When nothing is cached, no ad shows this time; caching is requested so a later call can
        // show one.
        if (Chartboost.hasInterstitial(CBLocation.HomeScreen))
        {
            Chartboost.showInterstitial(CBLocation.HomeScreen);
        }
        else
        {
            Chartboost.cacheInterstitial(CBLocation.HomeScreen);
        }
    }

    public void ShowCBRewardedVideo()
    {
        // Subscribed even when nothing is cached, so the next completed Chartboost video still
        // triggers the reward; removed first, so a video that was not completed leaves no second handler.
        Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
        Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
        if (Chartboost.hasRewardedVideo(CBLocation.HomeScreen))
        {
            Chartboost.showRewardedVideo(CBLocation.HomeScreen);
        }
        else
        {
            Chartboost.cacheRewardedVideo(CBLocation.HomeScreen);
        }
    }
    private void ChartboostAdCompleted()
    {
        // At this point zoneId is "EnergyAd", which ShowRewardedAd set before starting the
        // Chartboost video.
        OnAdStatus(AdStatus.Finished, zoneId);
        if(s_AnalyticsManager.analyticsManager != null)
        {
            s_AnalyticsManager.analyticsManager.ShopEvent(ShopAnalyticEvent.WatchedAd);
        }
        // Chartboost completions always count as the energy ad, and the generic event is raised
        // before the energy-specific one.
        adType = AdType.EnergyAd;
        OnRewardedAdFinished(adType);
        OnEnergyAdFinished(AdType.EnergyAd);
    }
    #endregion

    #region Unity Ads
    public void ShowSimpleAd()
    {
        // When the "video" placement is not ready, nothing happens and no status event is raised.
        // Its result goes through HandleShowResult, where a finish matches no reward case, so it
        // produces only the analytics event and the Finished status.
        if (Advertisement.IsReady("video"))
        {
            zoneId = "video";

            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(zoneId, options);
            OnAdStatus(AdStatus.Started, zoneId);
        }
    }

    public void ShowRewardedAd(AdType type)
    {
        if(type == AdType.EnergyAd)
        {
            zoneId = "EnergyAd";
            ShowCBRewardedVideo();
        }
        else
        {
            if (string.IsNullOrEmpty(zoneId))
            {
                zoneId = null;
            }
            // Types with no mapping give a null placement.
            zoneId = GetZoneId(type);
            // When the last AdAvailable call did not report ready, the request is dropped without
            // any status event.
            if (usingUnityAds && unityAdsReady)
            {
                //Show with the result callback handled in HandleShowResult
                var options = new ShowOptions { resultCallback = HandleShowResult };
                // Reported with this ad's zone, before the result that Show may report at once.
                OnAdStatus(AdStatus.Started, zoneId);
                Advertisement.Show(zoneId, options);
            }
        }

    }

    /// <summary>
    /// Called by Unity Ads when the ad closes. For a finish, the reward events fire before the
    /// Finished status.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                OnAdFinished();
                OnAdStatus(AdStatus.Finished, zoneId);
                break;

            case ShowResult.Skipped:
                OnAdStatus(AdStatus.Skipped, zoneId);
                break;

            case ShowResult.Failed:
                OnAdStatus(AdStatus.Failed, zoneId);
                break;

        }
    }

    public void OnAdFinished()
    {
        if (s_AnalyticsManager.analyticsManager != null)
        {
            s_AnalyticsManager.analyticsManager.ShopEvent(ShopAnalyticEvent.WatchedAd);
        }
        // The stored placement is matched against fixed names, so an inspector zone ID must equal
        // one of these strings to pay out. For example, a scrapBoostZoneId of "scrapBoostVideo"
        // raises OnRewardedAdFinished(ScrapBoostAd) and then OnBoostAdFinished, while any other ID
        // gets only the analytics event.
        switch (zoneId)
        {
            case "doubleScrapVideo":
                adType = AdType.DoubleScrapAd;
                OnRewardedAdFinished(adType);
                OnDoubleScrapAdFinished(AdType.DoubleScrapAd);
                break;
            case "levelScrapResetVideo":
                adType = AdType.ScrapResetAd;
                OnRewardedAdFinished(adType);
                OnScrapResetAdFinished(AdType.ScrapResetAd);
                break;
            case "dailyGiftAdVideo":
                adType = AdType.DailyGiftAd;
                OnRewardedAdFinished(adType);
                OnDailyGiftAdFinished(AdType.DailyGiftAd);
                break;
            case "scrapRecoverVideo":
                adType = AdType.ScrapRecoverAd;
                OnRewardedAdFinished(adType);
                OnScrapRecoverAdFinished(AdType.ScrapRecoverAd);
                break;
            case "levelStartVideo":
                adType = AdType.LevelStartAd;
                OnRewardedAdFinished(adType);
                OnLevelStartAdFinished(AdType.LevelStartAd);
                break;
            case "scrapBoostVideo":
                adType = AdType.ScrapBoostAd;
                OnRewardedAdFinished(adType);
                OnBoostAdFinished(AdType.ScrapBoostAd);
                break;
            case "scrapMagnetVideo":
                adType = AdType.ScrapMagnetAd;
                OnRewardedAdFinished(adType);
                OnMagnetAdFinished(AdType.ScrapMagnetAd);
                break;
        }
    }

    public void SetAdActiveStatus(bool enabled)
    {
        // This only affects the interstitials between levels; rewarded ads do not read this flag.
        nonrewardedAdsActive = enabled;
    }

    #endregion

    /// <summary>
    /// Checks a raw placement ID directly, without the type mapping or the stored ready flag.
    /// </summary>
    public bool CheckAdAvailibilityStatus(string id)
    {
        bool availibilityStatus;

        availibilityStatus = Advertisement.IsReady(id);
        return availibilityStatus;
    }
    /// <summary>
    /// EnergyAd has no Unity placement and falls to the null default, since ShowRewardedAd sends it
    /// to Chartboost.
    /// </summary>
    public string GetZoneId(AdType type)
    {
        string id;

        switch (type)
        {
            case AdType.DailyGiftAd:
                id = dailyGiftZoneId;
                break;
            case AdType.DoubleScrapAd:
                id = doubleScrapZoneId;
                break;
            case AdType.ScrapResetAd:
                id = scrapResetZoneId;
                break;
            case AdType.ScrapRecoverAd:
                id = scrapRecoverZoneId;
                break;
            case AdType.LevelStartAd:
                id = levelStartZoneId;
                break;
            case AdType.ScrapBoostAd:
                id = scrapBoostZoneId;
                break;
            case AdType.ScrapMagnetAd:
                id = scrapMagnetZoneId;
                break;
            default:
                id = null;
                break;
        }
        return id;
    }

    /// <summary>
    /// Repeats the Unity Ads initialization from Start and skips it once initialized. Chartboost is
    /// not touched.
    /// </summary>
    public void CacheAds()
    {
        string gameId = null;

        //platform-dependent gameId
        gameId = androidGameId;

        //Check if unity ads initialized
        if (Advertisement.isSupported && !Advertisement.isInitialized)
        {
            Advertisement.Initialize(gameId, testMode);
        }
    }

    /// <summary>
    /// Besides returning the result, this stores the ready flag that ShowRewardedAd reads.
    /// </summary>
    public bool AdAvailable(AdType type)
    {
        if(type == AdType.EnergyAd)
        {
            // When nothing is cached, caching is requested and availability is read again at once;
            // a video that is cached later is reported on a later call.
            if (!Chartboost.hasRewardedVideo(CBLocation.HomeScreen))
            {
                Chartboost.cacheRewardedVideo(CBLocation.HomeScreen);
            }
            chartboostAdsReady = Chartboost.hasRewardedVideo(CBLocation.HomeScreen);
            return chartboostAdsReady;
        }
        else
        {
            unityAdsReady = Advertisement.IsReady(GetZoneId(type));
            return unityAdsReady;
        }   
    }
}
