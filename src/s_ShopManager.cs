using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Opens and closes the shop panel. Closing with the animation hides the panel once the close
/// animation has had time to play.
/// </summary>
public class s_ShopManager : MonoBehaviour
{
    public static event Action shopToggled;

    public GameObject shopPanel;
    public s_UIAnimationController shopAnimation;
    public float closeAnimationTime = 0.5f;
    public s_ShopController shopController;

    public void OpenShop()
    {
        StopAllCoroutines();
        shopPanel.SetActive(true);
        if (shopAnimation)
        {
            shopAnimation.Open();
        }
        if (s_AnalyticsManager.analyticsManager)
        {
            s_AnalyticsManager.analyticsManager.ShopEvent(ShopAnalyticEvent.ShopOpened);
        }
        UpdateGUI();
        ShopToggled();
    }

    public void CloseShop()
    {
        if (shopAnimation)
        {
            shopAnimation.Close();
            StopAllCoroutines();
            StartCoroutine(HideShopAfterAnimation());
            ShopToggled();
        }
        else
        {
            CloseShopNoAnim();
        }
    }

    public void CloseShopNoAnim()
    {
        StopAllCoroutines();
        shopPanel.SetActive(false);
        ShopToggled();
    }

    /// <summary>
    /// Refreshes the currencies and every view listening to the shop controller.
    /// </summary>
    public void UpdateGUI()
    {
        if (shopController)
        {
            shopController.UpdateGUI();
        }
    }

    IEnumerator HideShopAfterAnimation()
    {
        yield return new WaitForSecondsRealtime(closeAnimationTime);
        shopPanel.SetActive(false);
    }

    void ShopToggled()
    {
        if (shopToggled != null)
        {
            shopToggled();
        }
    }
}
