/*
 * Statistics a task can track, such as jumps, airtime, scrap collected and switches activated.
 */
using UnityEngine;

public enum TaskType
{
    jumps,
    singleAirtime,
    allAirtime,
    scrapCollected,
    planetsVisited,
    timeSpentOnLevel,
    scrapMultiplier,
    powerupsUsed,
    explosivePlanetsBlownUp,
    teleportsUsed,
    gravityFieldsHit,
    gravityFieldsHitDuringOneFlight,
    flagsActivated,
    switchsActivated
}
