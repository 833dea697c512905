using System;
using UnityEngine;

/// <summary>
/// A chest bought with real money; the gift window shows its rewards as it does the scrap chest's.
/// </summary>
public class s_IAPChest : MonoBehaviour
{
    public static event Action<int, int, int, int> OnGiveChestReward;
}
