/*
 * Identifies the jump tutorial panels, the drag example and the boost panel.
 */
using UnityEngine;

public enum JumpTutPanel
{
    DragExample,
    GotBoost
}
