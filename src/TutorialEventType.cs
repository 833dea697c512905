/*
 * Tutorial kinds covering zoom, energy and jumping, numbered 0 to 2.
 */
using UnityEngine;

public enum TutorialEventType
{
    ZoomTutorial,
    EnergyTutorial,
    JumpTutorial
}
