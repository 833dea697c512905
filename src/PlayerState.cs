/*
 * Player movement and life states; Grounded is 0, the default value.
 */
using UnityEngine;

public enum PlayerState
{
    Grounded,
    Flying,
    InSpace,
    Dead,
    Finished
}
