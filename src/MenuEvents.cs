/*
 * Enums for the kinds of menu event and what triggers them.
 */
using UnityEngine;


public enum MenuEventType
{
    InfoEvent,
    RewardedEvent,
    ChapterEnd
}

/// <summary>
/// NoTrigger is 0, so an unset trigger type means no trigger.
/// </summary>
public enum MenuEventTriggerType
{
    NoTrigger,
    HighestLevelPassed,
    MedalsOwned
}
