using System;
using TMPro;
using UnityEngine;

/// <summary>
/// Tells every shop-related view to refresh through updateUI, and shows the player's currencies
/// where the menu has counters for them.
/// </summary>
public class s_ShopController : MonoBehaviour
{
    public static event Action updateUI;

    public TextMeshProUGUI scrapText;
    public TextMeshProUGUI premiumText;

    // A level bought on the map changes the scrap or premium amount shown here.
    private void OnEnable()
    {
        s_MenuLevelPlanet.OnLevelUnlock += UpdateGUI;
    }

    private void OnDisable()
    {
        s_MenuLevelPlanet.OnLevelUnlock -= UpdateGUI;
    }

    /// <summary>
    /// Called by the level menu at start so every view shows the saved amounts.
    /// </summary>
    public void SetUp()
    {
        UpdateGUI();
    }

    public void UpdateGUI()
    {
        if (scrapText)
        {
            scrapText.text = PlayerData.current.GetCurrentScrapAmount().ToString();
        }
        if (premiumText)
        {
            premiumText.text = PlayerData.current.GetCurrentPremiumCurrencyAmount().ToString();
        }

        if (updateUI != null)
        {
            updateUI();
        }
    }
}
