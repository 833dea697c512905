/*
 * Equipment slots: Helmet, Body and Legs, numbered 0 to 2.
 */
using UnityEngine;

public enum ItemType
{
    Helmet,
    Body,
    Legs
}
