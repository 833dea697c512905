/*
 * Enums that label where scrap, premium currency and consumables come from (sources) and where
 * they go (sinks), plus the premium power-ups and how they are activated. Each enum numbers its
 * members from 0 in declaration order, so inserting or reordering a member changes the integer
 * behind every later name.
 */
using UnityEngine;
using System;

#region ScrapSource
[Serializable]
public enum ScrapSource
{
    ScrapSourceLevel,
    ScrapSourceTask,
    ScrapSourceDoubleAd,
    ScrapSourcePremiumIAP,
    ScrapSourceIAP,
    ScrapSourceDailyGift,
    ScrapSourceRecoverAd,
    ScrapSourceEventReward,
    ScrapSourceAchi
}
#endregion

#region ScrapSink
[Serializable]
public enum ScrapSink
{
    ScrapSinkJetpack,
    ScrapSinkOrbit,
    ScrapSinkGacha,
    ScrapSinkLevelUnlock,
    ScrapSinkChest
}
#endregion

#region PremiumSource
[Serializable]
public enum PremiumSource
{
    PremiumSourceIAP,
    PremiumSourceDailyGift,
    PremiumSourceEventReward,
    PremiumSourceAchi
}

/// <summary>
/// Its three members parallel PremiumPowerUp's, but in a different order: Magnet is 0 here and 1
/// there, and Boost is 1 here and 0 there. A cast by integer between the two enums would therefore
/// swap those two.
/// </summary>
public enum PremiumPupActivation
{
    ScrapMagnetActivation,
    ScrapBoostActivation,
    ScrapRecoveryActivation
}

public enum PremiumPowerUp
{
    Boost,
    Magnet,
    Recovery
}
#endregion

#region PremiumSink
[Serializable]
public enum PremiumSink
{
    PremiumSinkScrapIAP,
    PremiumSinkLevelSkip,
    PremiumSinkScrapMagnet,
    PremiumSinkDoubleScrap,
    PremiumSinkEnergy,
    PremiumSinkMaxEnergy,
    PremiumSinkScrapBoost,
    PremiumSinkScrapRecovery,
    PremiumSinkGacha,
    PremiumSinkContinue
}
#endregion

#region ConsumableSource
/// <summary>
/// Each origin (scrap, event reward, chest, IAP) has one Jetpack and one OrbitTool member.
/// </summary>
[Serializable]
public enum ConsumableSource
{
    JetpackScrap,
    OrbitScrap,
    JetpackSourceEventReward,
    OrbitToolSourceEventReward,
    JetpackSourceChest,
    OrbitToolSourceChest,
    JetpackIAP,
    OrbitToolIAP
}
#endregion

#region ConsumableSink
[Serializable]
public enum ConsumableSink
{
    JetpackSink,
    OrbitSink
}
#endregion
