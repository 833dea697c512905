/*
 * Runs the shop tutorial when the player has passed exactly level 4 and has not finished it. The
 * player sees a first panel, then a highlighted shop button, then the shop's tutorial objects and,
 * after a purchase, a final panel. A one-time scrap reward is paid at the start, and completion is
 * marked on the first buy; both flags are saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class s_ShopTutorial : MonoBehaviour
{
    public GameObject firstPanel;
    public GameObject secondPanel;
    public GameObject thirdPanel;
    public GameObject shopUITutorialObjects;
    public GameObject shopButton;
    public GameObject darkScreen;
    public GameObject shopDarkScreen;
    public int scrapReward;
    public Text scrapCounter;
    
    // Start is called before the first frame update
    void Start()
    {
        if (PlayerData.current.highestLevelPassed == 4 &&
            !PlayerData.current.shopTutorialCompleted)
        {
            Tutorial();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Tutorial()
    {
        darkScreen.SetActive(true);
        firstPanel.SetActive(true);

        // The reward flag is separate from the completion flag, so restarting before buying shows
        // the tutorial again without paying twice.
        if (!PlayerData.current.shopTutorialRewardGiven)
        {
            PlayerData.current.AddScrapPoints(scrapReward);
            PlayerData.current.shopTutorialRewardGiven = true;
            SaveLoadData.Save();
            scrapCounter.text = PlayerData.current.GetCurrentScrapAmount().ToString();
        }
    }

    public void FirstOkButtonPressed()
    {
        firstPanel.SetActive(false);
        secondPanel.SetActive(true);
        shopButton.SetActive(true);
    }

    public void ShopButtonPressed()
    {
        secondPanel.SetActive(false);
        darkScreen.SetActive(false);
        shopButton.SetActive(false);
        shopUITutorialObjects.SetActive(true);
        shopDarkScreen.SetActive(true);
    }

    public void BuyButtonPressed()
    {
        // Only the first buy during the tutorial closes the shop overlay and opens the final
        // panel.
        if (!PlayerData.current.shopTutorialCompleted)
        {
            PlayerData.current.shopTutorialCompleted = true;
            SaveLoadData.Save();
            shopUITutorialObjects.SetActive(false);
            shopDarkScreen.SetActive(false);
            thirdPanel.SetActive(true);
            darkScreen.SetActive(true);
        }
    }

    public void SecondOkButtonPressed()
    {
        darkScreen.SetActive(false);
        thirdPanel.SetActive(false);
    }
}
