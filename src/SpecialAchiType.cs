/*
 * Special achievement kinds; InfiniteOrbit is the only member, with value 0.
 */
using UnityEngine;

public enum SpecialAchiType
{
    InfiniteOrbit,
}
