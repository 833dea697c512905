/*
 * Drives one ad button in the shop. The button is enabled only when its ad type can be shown and
 * is not cooling down, clicking it starts the ad, and after a reward it locks itself for a
 * per-type cooldown. Reset times are read from and written to PlayerData, so a lock survives a
 * relaunch. CheckButtonStatus runs on each shop toggle and redraws the countdown, while
 * StartCooldown runs on every rewarded-ad completion and ignores other types. CheckCooldown must
 * run before CheckButtonStatus for a saved lock to be seen.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class s_AdButton : MonoBehaviour {

    public AdType adType;
    public bool isSimpleAd;
    public Button adButton;
    public Animator buttonAnim;
    public bool hasCooldown;
    public bool isOnCooldown;
    public TextMeshProUGUI cooldownTimer;

    private int hours;
    private int minutes;
    private int seconds;
    /// <summary>
    /// The UTC moment the cooldown ends; it is always compared with DateTime.UtcNow, so both sides
    /// stay in UTC.
    /// </summary>
    private DateTime endTime;
    private DateTime currentTime;
    private bool isWatched;
    private bool watching;
    private string cooldown;


    /// <summary>
    /// The saved cooldown is restored on wake so the button stays locked after relaunch, also at the
    /// refresh of the panel's first opening, which comes before Start.
    /// </summary>
    void Awake()
    {
        cooldownTimer.text = string.Empty;
        if (hasCooldown)
        {
            CheckCooldown();
        }
    }

    void OnEnable()
    {
        s_AdManager.OnRewardedAdFinished += StartCooldown;
        s_ShopManager.shopToggled += CheckButtonStatus;
    }
    void OnDisable()
    {
        s_AdManager.OnRewardedAdFinished -= StartCooldown;
        s_ShopManager.shopToggled -= CheckButtonStatus;
    }

    public void CheckButtonStatus()
    {
        bool status = false;
        if (!isOnCooldown)
        {
            if(adType == AdType.EnergyAd)
            {
                // The energy ad is offered only when there is room for at least three more energy:
                // with a max of 10, energy 7 goes on to check availability, while energy 8
                // disables the button.
                if (PlayerData.current.energyAmount <= PlayerData.current.maxEnergyAmount - 3)
                {
                    status = s_AdManager.adManager.AdAvailable(adType);
                }
                else
                {
                    status = false;
                }
            }
            else
            {
                status = s_AdManager.adManager.AdAvailable(adType);
            }
            
            
        }
        else
        {
            if(buttonAnim != null)
            {
                buttonAnim.enabled = false;
            }
            adButton.interactable = false;
            currentTime = DateTime.UtcNow;
            // Hours, minutes and seconds are the span's components, so 1h 5m 9s left shows
            // "01:05:09" and 4m 7s left shows "04:07".
            TimeSpan span = endTime - currentTime;
            hours = span.Hours;
            minutes = span.Minutes;
            seconds = span.Seconds;
            if(hours > 0)
            {
                cooldown = string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
            }
            else
            {
                cooldown = string.Format("{0:00}:{1:00}", minutes, seconds);
            }
            
            cooldownTimer.text = cooldown;

            // Once expired, the flag is cleared and the method re-runs to work out availability
            // for a ready ad, which it keeps.
            if (currentTime >= endTime)
            {
                isOnCooldown = false;
                CheckButtonStatus();
                cooldownTimer.text = string.Empty;
                return;
            }
        }

        adButton.interactable = status;
        if(buttonAnim != null)
        {
            buttonAnim.enabled = status;
        }
    }
    
    public void OnClick()
    {
        watching = true;
        // The button is locked at once, and CheckButtonStatus is what turns it back on.
        adButton.interactable = false;
        if (isSimpleAd)
        {
            s_AdManager.adManager.ShowSimpleAd();
        }
        else
        {
            s_AdManager.adManager.ShowRewardedAd(adType);
        }
    }

    public void StartCooldown(AdType type)
    {
        // Every enabled button hears each rewarded completion, and only buttons whose type matches
        // start a lock.
        if(type == adType)
        {
            isWatched = true;
            // SetCooldown adds the type's minutes to this moment, and the save comes after it so
            // the saved data includes the new reset time.
            endTime = DateTime.UtcNow;
            SetCooldown(endTime);
            SaveLoadData.Save();
            isOnCooldown = true;
            watching = false;
        }
    }

    public void SetCooldown(DateTime time)
    {
        // Only these four types get a stored reset time; any other type leaves endTime as it is,
        // which StartCooldown has just set to now.
        switch (adType)
        {
            case AdType.DailyGiftAd:
                endTime = time.AddMinutes(s_AdManager.adManager.dailyGiftCooldownInMinutes);
                PlayerData.current.SetDailyGiftCooldown(endTime);
                break;
            case AdType.EnergyAd:
                endTime = time.AddMinutes(s_AdManager.adManager.scrapRecoverCooldownInMinutes);
                PlayerData.current.SetScrapRecoveryAdResetTime(endTime);
                break;
            case AdType.ScrapBoostAd:
                endTime = time.AddMinutes(s_AdManager.adManager.scrapBoostCooldownInMinutes);
                PlayerData.current.SetScrapBoostAdResetTime(endTime);
                break;
            case AdType.ScrapMagnetAd:
                endTime = time.AddMinutes(s_AdManager.adManager.scrapMagnetCooldownInMinutes);
                PlayerData.current.SetScrapMagnetAdResetTime(endTime);
                break;
            default:
                break;
        }
    }

    public DateTime GetCooldown()
    {
        DateTime time;

        // Types without a saved reset time get the current UTC time.
        switch (adType)
        {
            case AdType.DailyGiftAd:
                time = PlayerData.current.GetDailyGiftCooldown();
                break;
            case AdType.EnergyAd:
                time = PlayerData.current.GetScrapRecoveryAdResetTime();
                break;
            case AdType.ScrapBoostAd:
                time = PlayerData.current.GetScrapBoostAdResetTime();
                break;
            case AdType.ScrapMagnetAd:
                time = PlayerData.current.GetScrapMagnetAdResetTime();
                break;
            default:
                time = DateTime.UtcNow;
                break;
        }
        return time;
    }

    /// <summary>
    /// Switching types re-reads the stored reset time for the new type.
    /// </summary>
    public void ChangeAdType(AdType type)
    {
        adType = type;
        CheckCooldown();
    }

    /// <summary>
    /// This method only ever sets the lock; clearing it is left to CheckButtonStatus once the end
    /// time has passed.
    /// </summary>
    public void CheckCooldown()
    {
        currentTime = DateTime.UtcNow;
        endTime = GetCooldown();
        if (currentTime < endTime)
        {
            isOnCooldown = true;
        }
    }
}
