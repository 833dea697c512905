using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Lets the player skip past the highest passed level by paying premium currency.
/// </summary>
public class s_PremiumLevelSkip : MonoBehaviour
{
    public TextMeshProUGUI premiumText;

    public Button skipButton;

    public int skipCost;

    private int chosenLevel;

    // Start is called before the first frame update
    void Start()
    {
        UpdateGUI();
    }

    private void OnEnable()
    {
        s_ShopController.updateUI += UpdateGUI;
    }

    private void OnDisable()
    {
        s_ShopController.updateUI -= UpdateGUI;
    }

    public void UnlockNextLevel()
    {
        if (CheckPlayerDataForEnoughPremiumCurrency(skipCost))
        {
            PlayerData.current.RemovePremiumCurrency(skipCost);
            int currentLevel = PlayerData.current.GetHighestLevelPassed();

            // The passed level is raised by one and the bought level is set two past the old
            // value.
            PlayerData.current.SetHighestLevelPassed(currentLevel + 1);
            PlayerData.current.SetHighestLevelBought(currentLevel + 2);
            SaveLoadData.Save();

            //analytics
            s_AnalyticsManager.analyticsManager.PremiumSinkEvents(PremiumSink.PremiumSinkLevelSkip, 1);
            s_AnalyticsManager.analyticsManager.LevelSkipEvent(chosenLevel);

            // The active scene reloads so every view picks up the saved progress.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }

    private bool CheckPlayerDataForEnoughPremiumCurrency(int amount)
    {
        if (PlayerData.current.GetCurrentPremiumCurrencyAmount() >= amount)
        {
            return true;
        }
        else
        {
            print("Not enough premium currency!");
            return false;
        }
    }

    public void UpdateGUI()
    {
        int currentAmount = PlayerData.current.GetCurrentPremiumCurrencyAmount();
        premiumText.text = skipCost.ToString();
        // The button stays visible but cannot be pressed when the player can't afford the skip.
        skipButton.interactable = (currentAmount >= skipCost);
        // Shown only for levels beyond the highest one already passed.
        skipButton.gameObject.SetActive(chosenLevel >= PlayerData.current.GetHighestLevelPassed()+ 1);
    }

    public void SetLevel(int lvl)
    {
        chosenLevel = lvl;
        UpdateGUI();
    }
}
