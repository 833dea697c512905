/*
 * Steps of the tutorial reported to analytics, listed in the order they occur.
 */
using UnityEngine;

public enum TutorialAnalyticEvent
{
    TutorialStarted,
    ClosedExampleWindow,
    PlayerJumped,
    GotJumpBoost,
    ClosedBoostWindow,
    ReachedSecondPlanet,
    TutorialCompleted
}
