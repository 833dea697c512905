// Stand-in for the ad services (UnityEngine.Advertisements and ChartboostSDK): plain, no ad is fetched or played.
// After Initialize every placement is ready; a show reports Finished at once unless a test set another result.
// Shows are counted so tests can read them; the host's world reset clears all of it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        // The result every Show reports until a test changes it.
        public static ShowResult nextResult = ShowResult.Finished;
        // The placements shown, in order.
        public static readonly List<string> shows = new List<string>();

        static Advertisement()
        {
            Host.WorldReset += Clear;
        }

        public static bool isSupported
        {
            get { return true; }
        }

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            shows.Add(placementId);
            if (showOptions != null && showOptions.resultCallback != null)
                showOptions.resultCallback(nextResult);
        }

        private static void Clear()
        {
            nextResult = ShowResult.Finished;
            shows.Clear();
            isInitialized = false;
        }
    }
}

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation HomeScreen = new CBLocation("Home Screen");

        public readonly string name;

        private CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    // Ads are cached per location name; a show consumes the cached ad, and with auto caching on the next one is
    // cached again at once.
    public class Chartboost : MonoBehaviour
    {
        private static readonly HashSet<string> cachedInterstitials = new HashSet<string>();
        private static readonly HashSet<string> cachedRewardedVideos = new HashSet<string>();
        private static bool autoCacheAds;

        // The result every rewarded video has until a test changes it; only Finished raises didCompleteRewardedVideo.
        public static ShowResult nextResult = ShowResult.Finished;
        // The locations shown, in order.
        public static readonly List<string> interstitialsShown = new List<string>();
        public static readonly List<string> rewardedVideosShown = new List<string>();

        // The location and the reward (always 1).
        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        static Chartboost()
        {
            Host.WorldReset += Clear;
        }

        public static void setAutoCacheAds(bool autoCacheAds)
        {
            Chartboost.autoCacheAds = autoCacheAds;
        }

        public static void cacheInterstitial(CBLocation location)
        {
            cachedInterstitials.Add(location.name);
        }

        public static bool hasInterstitial(CBLocation location)
        {
            return cachedInterstitials.Contains(location.name);
        }

        public static void showInterstitial(CBLocation location)
        {
            if (!cachedInterstitials.Remove(location.name))
                return;
            interstitialsShown.Add(location.name);
            if (autoCacheAds)
                cacheInterstitial(location);
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            cachedRewardedVideos.Add(location.name);
        }

        public static bool hasRewardedVideo(CBLocation location)
        {
            return cachedRewardedVideos.Contains(location.name);
        }

        public static void showRewardedVideo(CBLocation location)
        {
            if (!cachedRewardedVideos.Remove(location.name))
                return;
            rewardedVideosShown.Add(location.name);
            if (autoCacheAds)
                cacheRewardedVideo(location);
            if (nextResult == ShowResult.Finished && didCompleteRewardedVideo != null)
                didCompleteRewardedVideo(location, 1);
        }

        private static void Clear()
        {
            cachedInterstitials.Clear();
            cachedRewardedVideos.Clear();
            autoCacheAds = false;
            nextResult = ShowResult.Finished;
            interstitialsShown.Clear();
            rewardedVideosShown.Clear();
            didCompleteRewardedVideo = null;
        }
    }
}
