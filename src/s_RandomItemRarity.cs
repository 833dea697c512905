/*
 * Picks an item rarity at random, weighting each entry by its normal or premium find chance. Start
 * sorts the entries once; each RandomRarity call totals the weights, draws a number below that
 * total, then walks a running total to find the entry.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class s_RandomItemRarity : MonoBehaviour
{
    //SETTINGS
    public ItemRarityScript[] itemRarities;
    int randomRange;
    int randomValue;
    ItemRarity itemRarity;
    int top;
    bool isPremiumFind;

    private void Start()
    {
        itemRarities = itemRarities.OrderBy(x => x.normalFindChance).ToArray();
    }

    public ItemRarity RandomRarity(bool findStatus)
    {
        isPremiumFind = findStatus;
        randomRange = 0;
        for (int i = 0; i < itemRarities.Length; i++)
        {
            if (isPremiumFind)
            {
                randomRange += itemRarities[i].premiumFindChance;
            }
            else
            {
                randomRange += itemRarities[i].normalFindChance;
            }
            
        }

        // The upper bound is exclusive: weights 5, 10 and 85 give 0–99, and a draw of 12 passes 5
        // but not 15, so the second entry wins.
        randomValue = Random.Range(0, randomRange);
        top = 0;
        for (int i = 0; i < itemRarities.Length; i++)
        {
            if (isPremiumFind)
            {
                top += itemRarities[i].premiumFindChance;
            }
            else
            {
                top += itemRarities[i].normalFindChance;
            }

            if (randomValue < top)
            {
                itemRarity = itemRarities[i].itemRarity;
                return itemRarity;
            }
        }
        // Reached when no running total exceeds the draw, as with all-zero weights or an empty
        // array.
        return ItemRarity.Common;
    }
}
