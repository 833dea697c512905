/*
 * Displays chest rewards in a gift panel. While enabled, it subscribes GivePlayerRewards to the
 * reward events of s_ChestRewards and s_IAPChest, and it unsubscribes on disable so a disabled
 * instance is not called. GivePlayerRewards only turns entries on, so earlier entries stay visible
 * until ResetRewardWindow hides all four texts and icons. ActivateGameObjects and
 * DeactivateGameObjects show or hide the chest camera, chest object and panel together.
 */
using UnityEngine;
using TMPro;

public class s_GiftGachaReferences : MonoBehaviour
{
    [Header("References")]
    public TextMeshProUGUI scrapGift;
    public GameObject scrapIcon;
    public TextMeshProUGUI premiumGift;
    public GameObject premiumIcon;
    public TextMeshProUGUI jetpackGift;
    public GameObject jetpackIcon;
    public TextMeshProUGUI otGift;
    public GameObject otIcon;

    public GameObject chestCamera;
    public GameObject chestPrefab;
    public GameObject giftPanel;

    private void OnEnable()
    {
        s_ChestRewards.OnGiveChestReward += GivePlayerRewards;
        s_IAPChest.OnGiveChestReward += GivePlayerRewards;
    }

    private void OnDisable()
    {
        s_ChestRewards.OnGiveChestReward -= GivePlayerRewards;
        s_IAPChest.OnGiveChestReward -= GivePlayerRewards;
    }

    /// <summary>
    /// Zero or negative amounts leave their entry as it was rather than hiding it. For example,
    /// arguments (0, 50, 0, 2) show scrap "50" and ot "2" and do not touch premium or jetpack.
    /// </summary>
    public void GivePlayerRewards(int premiumAmount, int scrapAmount, int jpAmount, int otAmount)
    {
        if (premiumAmount > 0)
        {
            premiumGift.gameObject.SetActive(true);
            premiumIcon.SetActive(true);
            premiumGift.text = premiumAmount.ToString();
        }

        if (scrapAmount > 0)
        {
            scrapGift.gameObject.SetActive(true);
            scrapIcon.SetActive(true);
            scrapGift.text = scrapAmount.ToString();
        }

        if (otAmount > 0)
        {
            otGift.text = otAmount.ToString();
            otGift.gameObject.SetActive(true);
            otIcon.SetActive(true);
        }

        if (jpAmount > 0)
        {
            jetpackGift.text = jpAmount.ToString();
            jetpackGift.gameObject.SetActive(true);
            jetpackIcon.SetActive(true);
        }
    }

    public void ResetRewardWindow()
    {
        premiumGift.gameObject.SetActive(false);
        scrapGift.gameObject.SetActive(false);
        otGift.gameObject.SetActive(false);
        jetpackGift.gameObject.SetActive(false);

        premiumIcon.SetActive(false);
        scrapIcon.SetActive(false);
        otIcon.SetActive(false);
        jetpackIcon.SetActive(false);
    }

    public void ActivateGameObjects()
    {
        chestCamera.SetActive(true);
        chestPrefab.SetActive(true);
        giftPanel.SetActive(true);
    }

    public void DeactivateGameObjects()
    {
        chestCamera.SetActive(false);
        chestPrefab.SetActive(false);
        giftPanel.SetActive(false);
    }
}
