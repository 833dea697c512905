/*
 * Enums for the ad status (started, finished, skipped, failed) and for each ad placement type.
 */
using UnityEngine.Advertisements;
using UnityEngine;

public enum AdStatus
{
    Started,
    Finished,
    Skipped,
    Failed
}

public enum AdType
{
    RewardedAd,
    DoubleScrapAd,
    ScrapResetAd,
    DailyGiftAd,
    ScrapRecoverAd,
    LevelStartAd,
    ScrapBoostAd,
    ScrapMagnetAd,
    EnergyAd
}
