using System;
using UnityEngine;

/// <summary>
/// The energy part of the shop; s_EnergyManager listens for a raised energy cap.
/// </summary>
public class s_EnergyShop : MonoBehaviour
{
    public static event Action OnMaxEnergyIncrease;
}
