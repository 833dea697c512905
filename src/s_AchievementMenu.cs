/*
 * Lists the achievement entries and refreshes all of them on Start, when the panel opens, on a
 * shop UI update and after any reward is claimed. Each refresh first hides the exclamation mark,
 * and any entry that still has an unclaimed reward raises OnRewardAvailable to turn it back on.
 * The mark therefore reflects only the latest pass.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class s_AchievementMenu : MonoBehaviour
{
    public GameObject achiPanel;
    public GameObject achiPanelContent;
    private List<Transform> achiObjectTranforms;
    public s_AchiMenuObject[] achievementObjects;
    public GameObject exclamationMark;
    public s_UIAnimationController achievmentPanel;
  
    private void Start()
    {
        UpdateAchiProgress();

    }

    private void OnEnable()
    {
        s_ShopController.updateUI += UpdateAchiProgress;
        s_AchiMenuObject.OnRewardAvailable += ActivateExclamationMark;
        s_AchiMenuObject.OnRewardClaimed += UpdateAchiProgress;
    }

    private void OnDisable()
    {
        s_ShopController.updateUI -= UpdateAchiProgress;
        s_AchiMenuObject.OnRewardAvailable -= ActivateExclamationMark;
        s_AchiMenuObject.OnRewardClaimed -= UpdateAchiProgress;
    }

    public void ToggleAchiPanel()
    {
        if (achiPanel.activeInHierarchy)
        {
            // Closing only plays the close animation. achiPanel itself is not deactivated here.
            achievmentPanel.Close();
        }
        else
        {
            s_AnalyticsManager.analyticsManager.AchievementAnalytics(AchiAnalyticEvent.AchiMenuOpened, null);
            achiPanel.SetActive(true);
            achievmentPanel.Open();
            UpdateAchiProgress();
        }
    }

    public void UpdateAchiProgress()
    {
        exclamationMark.SetActive(false);
        // The refresh is skipped until the manager's init flag is set, and the exclamation mark
        // stays hidden until then. The manager singleton must already exist.
        if (s_AchiManager.achiManagerSingleton.achisHasBeenInit)
        {
            foreach (s_AchiMenuObject achi in achievementObjects)
            {
                achi.SetRewardPanel();
                achi.UpdateProgressValues();
            }
        }
    }

    public void ActivateExclamationMark()
    {
        exclamationMark.SetActive(true);
    }


    public void ResetAchievements()
    {
        s_AchiManager.achiManagerSingleton.ResetAchievements();
    }

    public s_AchiMenuObject[] FindAchiObjects()
    {

        // Rebuilds the array from the direct children of the content object, in hierarchy order. A
        // child without the entry component leaves a null slot in the array.
        achievementObjects = new s_AchiMenuObject[achiPanelContent.transform.childCount];
        for (int i = 0; i < achiPanelContent.transform.childCount; i++)
        {
            achievementObjects[i] = achiPanelContent.transform.GetChild(i).GetComponent<s_AchiMenuObject>();
        }

        return achievementObjects;
    }


}
