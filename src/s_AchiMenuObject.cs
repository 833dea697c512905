/*
 * Drives one entry in the achievements menu from the stored achievement found by achiKey. A
 * refresh decides whether the entry is visible. It then shows either the locked icon, with a
 * progress bar for incremental achievements, or a claim button once the achievement is unlocked
 * but its reward is unclaimed. Claiming pays out scrap and premium currency, reports analytics,
 * marks the reward claimed, raises OnRewardClaimed and saves. The two static events are shared by
 * all entries, which lets the menu react to any one of them.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class s_AchiMenuObject : MonoBehaviour
{
    [Header("Values")]
    public string achiKey;
    public string achiTitle;
    public string achiDesc;
    public bool isHidden;
    public bool isIncremental;
    public int goal;
    public int scrapReward;
    public int premiumReward;
    public Sprite unlockedImage;
    public Sprite lockedImage;
    public bool hasPreviousStage;
    public AchievementComponent previousStage;
    public bool isLocked;
    private Animator achiAnimator;
    [Header("References")]
    public TextMeshProUGUI achiTitleText; //uilement where the title is displayed
    public TextMeshProUGUI achiDescText; //uielemnt where the description is displayed
    public Image achiIcon;
    public GameObject scrapRewardObject;
    public GameObject premiumRewardObject;
    public TextMeshProUGUI scrapRewardText;
    public TextMeshProUGUI premiumRewardText;
    public GameObject progressPanel;
    public Slider progressSlider;
    public TextMeshProUGUI progressSliderValues;
    public GameObject claimButton;

    public BasicAchievement thisAchivement;

    public delegate void AchievementRewardEvent();
    /// <summary>
    /// UpdateValues and ClaimAchiReward invoke these events directly, without a null check. Each
    /// needs at least one subscriber at the time of the call, or the invocation throws a
    /// NullReferenceException.
    /// </summary>
    public static event AchievementRewardEvent OnRewardClaimed;
    public static event AchievementRewardEvent OnRewardAvailable;



    private void Start()
    {
        thisAchivement = AchievementManager.GetAchievement(achiKey);
        achiAnimator = GetComponent<Animator>();
    }

    public void SetRewardPanel()
    {
        // A reward badge is shown only for a positive amount. The slider's maximum is set to goal
        // so that the raw progress count can be assigned to it directly.
        scrapRewardObject.SetActive(scrapReward > 0);
        premiumRewardObject.SetActive(premiumReward > 0);
        progressSlider.maxValue = goal;
    }

    public void UpdateProgressValues()
    {
        // Visibility rules: an entry whose key has no stored achievement is hidden. A hidden
        // achievement stays invisible while it is locked. A staged achievement stays invisible
        // while its previous stage is locked. An entry that is neither hidden nor staged keeps its
        // current active state and only has its values refreshed.
        if (CheckIfAchiExists())
        {
            if (thisAchivement == null)
            {
                // Start may not have run yet when the menu refreshes this entry, so the
                // achievement is looked up lazily here.
                thisAchivement = AchievementManager.GetAchievement(achiKey);
            }
            isLocked = thisAchivement.IsLocked;
            if (hasPreviousStage || isHidden)
            {
                if (isHidden && isLocked)
                {
                    gameObject.SetActive(false);
                }
                else if (hasPreviousStage)
                {
                    if (previousStage.Islocked())
                    {
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        UpdateValues();
                        gameObject.SetActive(true);
                    }
                }
                else
                {
                    UpdateValues();
                    gameObject.SetActive(true);
                }
            }
            else
            {
                UpdateValues();
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void UpdateValues()
    {
        // Both panels are switched off first, so only the branch below that applies turns one back
        // on.
        progressPanel.SetActive(false);
        claimButton.SetActive(false);
        if (isLocked)
        {
            achiIcon.sprite = lockedImage;
            if (isIncremental)
            {
                progressPanel.SetActive(true);
                // Progress.x holds the current count and is shown against goal. For example, 3
                // steps toward a goal of 10 reads "3/10", and the slider sits at 3 of 10.
                float achiProgress = thisAchivement.Progress.x;
                progressSlider.value = achiProgress;
                progressSliderValues.text = achiProgress + "/" + goal;
            }
        }
        else
        {
            // An unlocked but unclaimed entry keeps its current icon and announces the pending
            // reward. The unlocked image is set here only once the reward has already been
            // claimed.
            if (!thisAchivement.IsRewardClaimed)
            {
                OnRewardAvailable();
                claimButton.SetActive(true);
            }
            else
            {
                achiIcon.sprite = unlockedImage;
                achiIcon.fillAmount = 1;
            }
        }
    }


    public void ClaimAchiReward()
    {
        // Returns early if the reward is already claimed, so repeated presses cannot pay out
        // twice.
        if (thisAchivement.IsRewardClaimed)
        {
            return;
        }
        s_AnalyticsManager.analyticsManager.AchievementAnalytics(AchiAnalyticEvent.AchiClaimed, null);
        achiIcon.sprite = unlockedImage;
        // The animator is enabled only for the reward animation. SetFill switches it off again and
        // forces the icon to a full fill.
        achiAnimator.enabled = true;
        achiAnimator.SetTrigger("PlayReward");
        if (scrapReward > 0)
        {
            PlayerData.current.AddScrapPoints(scrapReward);
            s_AnalyticsManager.analyticsManager.ScrapSourceEvents(ScrapSource.ScrapSourceAchi, scrapReward);

        }
        if (premiumReward > 0)
        {
            PlayerData.current.AddPremiumCurrency(premiumReward);
            s_AnalyticsManager.analyticsManager.PremiumSourceEvents(PremiumSource.PremiumSourceAchi, premiumReward);
        }

        // Currency is added before the reward is marked claimed. The event then lets the menu
        // refresh, and the save runs last so it stores both changes.
        thisAchivement.ClaimReward();
        OnRewardClaimed();
        SaveLoadData.Save();
    }

    public void SetFill()
    {
        achiAnimator.enabled = false;
        achiIcon.fillAmount = 1;
    }

    public bool CheckIfAchiExists()
    {
        if (AchievementManager.GetAchievement(achiKey) != null)
        {
            return true;
        }
        return false;
    }

}
