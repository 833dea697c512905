/*
 * Names the achievement analytics events: menu opened, achievement claimed, achievement completed.
 */
using UnityEngine;

public enum AchiAnalyticEvent
{
    AchiMenuOpened,
    AchiClaimed,
    AchiCompleted
}
