/*
 * Sells and grants random chest rewards: BuyChest charges scrap and AdWatched charges nothing, and
 * both call GrantRandomGift. GrantRandomGift rolls a small, medium or large tier and stores
 * premium, scrap and power-up amounts in private fields. Those fields are held until the gacha
 * animation controller raises its reward event with a matching chest ID; GivePlayerRewards then
 * credits PlayerData, sends analytics, broadcasts the amounts and saves. The price rises with each
 * paid purchase up to a cap and is stored in PlayerData with a reset time. UpdateGUI reloads the
 * price, shows FREE at zero and enables the buy button only when the player has enough scrap.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class s_ChestRewards : MonoBehaviour
{
    /// <summary>
    /// GrantRandomGift writes this ID to the animation controller, and GivePlayerRewards compares
    /// it with the ID in the reward event, so only a component whose ID matches pays out.
    /// </summary>
    public string chestID;
    
    /// <summary>
    /// Each tier's bounds are inclusive on both ends, because the Grant methods add one to the max
    /// before calling Random.Range.
    /// </summary>
    [Header("Small Gift values")]
    public int smallPremiumMin;
    public int smallPremiumMax;
    public int smallScrapMin;
    public int smallScrapMax;
    public int smallPupChargesMin;
    public int smallPupChargesMax;

    [Header("Medium Gift values")]
    public int mediumPremiumMin;
    public int mediumPremiumMax;
    public int mediumScrapMin;
    public int mediumScrapMax;
    public int mediumPupChargesMin;
    public int mediumPupChargesMax;
    
    [Header("Large Gift values")]
    public int largePremiumMin;
    public int largePremiumMax;
    public int largeScrapMin;
    public int largeScrapMax;
    public int largePupChargesMin;
    public int largePupChargesMax;
    
    [Header("References")]
    public s_ShopManager shopManager;
    public GameObject shopPanel;
    public GameObject giftWindow;
    public Animator shopAnimator;
    public Animator giftAnimator;

    [Header("Chest info")]
    public Button chestBuyButton;
    /// <summary>
    /// Price set after a purchase made while the chest was free.
    /// </summary>
    public int defaultChestPrice;
    /// <summary>
    /// Runtime price; UpdateGUI overwrites it from PlayerData through CheckChestPrice.
    /// </summary>
    public int chestPrice;
    /// <summary>
    /// Added to the price on each paid purchase, then clamped to maxChestPrice.
    /// </summary>
    public int chestPriceIncrese;
    public int maxChestPrice;
    /// <summary>
    /// Hours after a purchase until CheckChestPrice resets the price.
    /// </summary>
    public float chestPriceResetTimeInHours;
    public TextMeshProUGUI chestPriceText;

    /// <summary>
    /// The Grant methods roll these and GivePlayerRewards pays them out later; a second roll before
    /// the reward event overwrites them.
    /// </summary>
    private int premiumAmount;
    private int scrapAmount;
    private int pupAmount;
    /// <summary>
    /// Split of pupAmount between jetpack and orbit tool for the last payout, reset to zero on each
    /// payout.
    /// </summary>
    private int jpAmount;
    private int otAmount;

    public s_GiftGachaReferences giftRef;
    public s_GatchaAnimationController animCont;

    public delegate void ChestRewardEvent(int premium, int scrap, int jp, int ot);
    public static event ChestRewardEvent OnGiveChestReward;

    private bool jetpackUnlocked;
    private bool otUnlocked;

    private void Start()
    {
        // An inspector reference wins, otherwise the window is found by tag. Whenever a window
        // exists, its Animator, references and animation controller replace any assigned ones.
        if (giftWindow == null)
        {
            giftWindow = GameObject.FindGameObjectWithTag("ChestCanvas");
        }

        if (giftWindow)
        {
            giftAnimator = giftWindow.GetComponent<Animator>();
            giftRef = giftWindow.GetComponent<s_GiftGachaReferences>();
            animCont = giftWindow.GetComponent<s_GatchaAnimationController>();
        }

        UpdateGUI();
    }

    private void OnEnable()
    {
        // Paired with OnDisable so a disabled chest ignores ad completions, reward events and UI
        // refreshes.
        s_AdManager.OnDailyGiftAdFinished += AdWatched;
        s_GatchaAnimationController.OnGiveReward += GivePlayerRewards;
        s_ShopController.updateUI += UpdateGUI;
    }

    private void OnDisable()
    {
        s_AdManager.OnDailyGiftAdFinished -= AdWatched;
        s_GatchaAnimationController.OnGiveReward -= GivePlayerRewards;
        s_ShopController.updateUI -= UpdateGUI;
    }
    
    public void BuyChest()
    {
        // A price equal to the scrap balance is enough.
        if (CheckPlayerDataForEnoughScrap(chestPrice))
        {
            PlayerData.current.RemoveScrapPoints(chestPrice);
            shopManager.UpdateGUI();
            SaveLoadData.Save();
            s_AnalyticsManager.analyticsManager.ScrapSinkEvents(ScrapSink.ScrapSinkChest, chestPrice);

            // SetChestPrice runs after Save, so its new price and reset time are persisted by the
            // next save, such as the one in GivePlayerRewards.
            SetChestPrice();
            GrantRandomGift();
        }
    }

    public void AdWatched(AdType adType)
    {
        // The ad type is not checked, so any finished daily-gift ad grants a gift without charging
        // scrap or changing the price.
        shopManager.CloseShopNoAnim();
        GrantRandomGift();
    }

    public void GrantRandomGift()
    {
        int giftChance; 
            
        if (PlayerData.current.IsFirstTimeGift())
        {
            // The first gift is forced to 1, which lands in the large tier.
            giftChance = 1;
            PlayerData.current.HasGottenFirstGift();
        }
        else
        {
            // Integer Random.Range excludes its max, so this yields 0 to 100: 0–5 gives large,
            // 6–40 medium and 41–100 small, and exactly one tier runs.
            giftChance = UnityEngine.Random.Range(0, 101);
        }

        if (giftChance <= 5) // 5% chance
        {
            GrantLargeGift();
        }
        if (6 <= giftChance && giftChance <= 40) // 35% chance
        {
            GrantMediumGift();
        }
        if (41 <= giftChance && giftChance <= 100) // 59% chance
        {
            GrantSmallGift();
        }

        // The reward window is reset and shown, and the controller is tagged with this chest's ID,
        // before the gift animation starts.
        giftRef.ResetRewardWindow();
        giftRef.ActivateGameObjects();
        animCont.chestID = chestID;
        giftAnimator.SetBool("GiftAppear", true);
        if (shopPanel.activeInHierarchy)
        {
            shopManager.CloseShop();
        }
    }

    public void GrantSmallGift()
    {
        // Max + 1 because integer Random.Range excludes the max; for example, min 10 and max 20
        // give 10 to 20.
        premiumAmount = UnityEngine.Random.Range(smallPremiumMin, smallPremiumMax + 1);
        scrapAmount = UnityEngine.Random.Range(smallScrapMin, smallScrapMax + 1);
        pupAmount = UnityEngine.Random.Range(smallPupChargesMin, smallPupChargesMax + 1);
    }

    public void GrantMediumGift()
    {
        premiumAmount = UnityEngine.Random.Range(mediumPremiumMin, mediumPremiumMax + 1);
        scrapAmount = UnityEngine.Random.Range(mediumScrapMin, mediumScrapMax + 1);
        pupAmount = UnityEngine.Random.Range(mediumPupChargesMin, mediumPupChargesMax + 1);
    }

    public void GrantLargeGift()
    {
        premiumAmount = UnityEngine.Random.Range(largePremiumMin, largePremiumMax + 1);
        scrapAmount = UnityEngine.Random.Range(largeScrapMin, largeScrapMax + 1);
        pupAmount = UnityEngine.Random.Range(largePupChargesMin, largePupChargesMax + 1);
    }

    public void GivePlayerRewards(string id)
    {
        // Events for other chest IDs are ignored and leave this chest's rolled amounts in place.
        if (id == chestID)
        {
            // Unlock states are read at payout time, not when the gift is rolled.
            jetpackUnlocked = PlayerData.current.IsJetpackUnlocked();
            otUnlocked = PlayerData.current.IsOrbitToolUnlocked();
            
            if (premiumAmount > 0)
            {
                PlayerData.current.AddPremiumCurrency(premiumAmount);
                s_AnalyticsManager.analyticsManager.PremiumSourceEvents(PremiumSource.PremiumSourceDailyGift, premiumAmount);
            }

            if (scrapAmount > 0)
            {
                PlayerData.current.AddScrapPoints(scrapAmount);
                s_AnalyticsManager.analyticsManager.ScrapSourceEvents(ScrapSource.ScrapSourceDailyGift, scrapAmount);
            }

            // Cleared so the broadcast reports only this payout's power-up split.
            jpAmount = 0;
            otAmount = 0;
            
            // Power-up charges are dropped while the jetpack is locked. With only the jetpack
            // unlocked, whichItem stays 1. With the orbit tool unlocked too, Range(0, 2) gives 0
            // (orbit tool) or 1 (jetpack) with even odds.
            if (pupAmount > 0 && jetpackUnlocked)
            {
                int whichItem = 1;
                if (otUnlocked)
                {
                    whichItem = UnityEngine.Random.Range(0, 2);
                }

                if (whichItem == 0)
                {
                    otAmount = pupAmount;
                    PlayerData.current.AddOrbitToolCharges(pupAmount);
                    s_AnalyticsManager.analyticsManager.ConsumableSourceEvents(ConsumableSource.OrbitToolSourceChest,pupAmount);
                }
                else
                {
                    jpAmount = pupAmount;
                    PlayerData.current.AddJetpackCharges(pupAmount);
                    s_AnalyticsManager.analyticsManager.ConsumableSourceEvents(ConsumableSource.JetpackSourceChest,pupAmount);
                }
            }
            
            // Listeners get the rolled amounts, including premium or scrap of zero; jp and ot are
            // both zero when no charges were granted.
            OnGiveChestReward(premiumAmount, scrapAmount, jpAmount, otAmount);
            SaveLoadData.Save();
            shopManager.UpdateGUI();
            giftRef.ActivateGameObjects();
        }
    }

    public void CloseChestWindow()
    {
        giftRef.DeactivateGameObjects();
    }

    public void UpdateGUI()
    {
        // The price is refreshed first so an expired reset time shows the reset price.
        CheckChestPrice();
        if (chestPrice > 0)
        {
            chestPriceText.text = chestPrice.ToString();
        }
        else
        {
            chestPriceText.text = "FREE";
        }
        
        int scrapDiamonds = PlayerData.current.GetCurrentScrapAmount();
        // Enabled when the balance is at least the price; for example, 350 scrap against a price
        // of 400 disables it.
        chestBuyButton.interactable = scrapDiamonds >= chestPrice;
    }
    
    bool CheckPlayerDataForEnoughScrap(int amount)
    {
        if (PlayerData.current.GetCurrentScrapAmount() >= amount)
        {
            return true;
        }

        return false;
    }

    public void CheckChestPrice()
    {
        DateTime now = DateTime.UtcNow;
        // Once the stored reset time is reached, the price reverts to 400; before that, the price
        // saved by SetChestPrice is used.
        if (now >= PlayerData.current.GetChestBuyTime())
        {
            chestPrice = 400;
        }
        else
        {
            chestPrice = PlayerData.current.GetCurrentChestPrice();
        }
    }

    public void SetChestPrice()
    {
        // Example: price 400, increase 150 and max 1000 give 550; at 900, the next step of 1050 is
        // clamped to 1000. A free chest goes to defaultChestPrice instead.
        if (chestPrice > 0)
        {
            chestPrice += chestPriceIncrese;
        
            if (chestPrice >= maxChestPrice)
            {
                chestPrice = maxChestPrice;
            }
        }
        else
        {
            chestPrice = defaultChestPrice;
        }
        
        
        DateTime now = DateTime.UtcNow;
        // Each purchase moves the reset time to now plus the configured hours, in UTC to match
        // CheckChestPrice.
        DateTime dateToBuyChest = now.AddHours(chestPriceResetTimeInHours);
        PlayerData.current.SetChestBuyTime(dateToBuyChest);
        PlayerData.current.SetCurrentChestPrice(chestPrice);
    }
}
