/*
 * Shows each rarity tier's share of the draw weights as a rounded percentage. The normal weights
 * of the four ItemRarityScript references feed the scrap texts, and their premium weights feed the
 * premium texts. Rates are computed once in Start, and calling CalculateAndSetRates again
 * recomputes them.
 */
using TMPro;
using UnityEngine;

public class s_GachaRateDetails : MonoBehaviour
{
    [Header("Rarity references")]
    public ItemRarityScript commonRarity;
    public ItemRarityScript uncommonRarity;
    public ItemRarityScript rareRarity;
    public ItemRarityScript ultraRareRarity;

    [Header("Scrap references")]
    public TextMeshProUGUI scrapRateCommon;
    public TextMeshProUGUI scrapRateUncommon;
    public TextMeshProUGUI scrapRateRare;
    public TextMeshProUGUI scrapRateUltraRare;

    [Header("Premium references")]
    public TextMeshProUGUI premiumRateCommon;
    public TextMeshProUGUI premiumRateUncommon;
    public TextMeshProUGUI premiumRateRare;
    public TextMeshProUGUI premiumRateUltraRare;

    int totalNormalWeightedValue;
    int totalPremiumWeightedValue;

    private void Start()
    {
        CalculateAndSetRates();
    }

    /// <summary>
    /// Each percentage is weight / sum of the four weights * 100, rounded. Example: normal weights
    /// 60, 25, 10 and 5 sum to 100 and give 60, 25, 10 and 5. Weights 1, 1, 1 and 0 give 33, 33, 33
    /// and 0, so the shown values need not add up to 100.
    /// </summary>
    public void CalculateAndSetRates()
    {
        //Calculate weighted findChances
        totalNormalWeightedValue = commonRarity.normalFindChance + uncommonRarity.normalFindChance +
                                    rareRarity.normalFindChance + ultraRareRarity.normalFindChance;

        totalPremiumWeightedValue = commonRarity.premiumFindChance + uncommonRarity.premiumFindChance +
                                    rareRarity.premiumFindChance + ultraRareRarity.premiumFindChance;

        //Set text
        scrapRateCommon.text = Mathf.Round((float)commonRarity.normalFindChance / totalNormalWeightedValue * 100).ToString();
        // The float cast on each rate line avoids integer division, which would give 0 for any
        // weight smaller than the total.
        scrapRateUncommon.text = Mathf.Round((float)uncommonRarity.normalFindChance / totalNormalWeightedValue * 100).ToString();
        scrapRateRare.text = Mathf.Round((float)rareRarity.normalFindChance / totalNormalWeightedValue * 100).ToString();
        scrapRateUltraRare.text = Mathf.Round((float)ultraRareRarity.normalFindChance / totalNormalWeightedValue * 100).ToString();

        premiumRateCommon.text = Mathf.Round((float)commonRarity.premiumFindChance / totalPremiumWeightedValue * 100).ToString();
        premiumRateUncommon.text = Mathf.Round((float)uncommonRarity.premiumFindChance / totalPremiumWeightedValue * 100).ToString();
        premiumRateRare.text = Mathf.Round((float)rareRarity.premiumFindChance / totalPremiumWeightedValue * 100).ToString();
        premiumRateUltraRare.text = Mathf.Round((float)ultraRareRarity.premiumFindChance / totalPremiumWeightedValue * 100).ToString();
    }

    //Button
    public void ToggleRateInfoPanel()
    {
        // Reads activeInHierarchy, so the call hides the object when it is visible and activates
        // it when it is not.
        this.transform.gameObject.SetActive(!this.transform.gameObject.activeInHierarchy);
    }
}
