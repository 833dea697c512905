/*
 * Inspector-set rarity tier with its normal and premium find-chance weights, read by
 * s_GachaRateDetails.
 */
using UnityEngine;

public class ItemRarityScript : MonoBehaviour
{
    public ItemRarity itemRarity;
    public int normalFindChance;
    public int premiumFindChance;
}
