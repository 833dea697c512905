/*
 * Shows a fading popup for each achievement that AchievementManager reports as complete, while
 * this component is enabled. If a new completion arrives during a fade, the running coroutine is
 * stopped and the panel reset before the new title, description and icon are applied. The fade
 * lowers the canvas group's alpha in fixed steps until it reaches zero, then hides the panel.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class s_AchiPopUp : MonoBehaviour
{
    private bool inUse;

    /// <summary>
    /// Speed to disable the popup
    /// </summary>
    public float disableSpeed;
    private Coroutine lastCoroutine;
    private float currentAlphaValue;
    public CanvasGroup canvasGroup;
    [Header("References")]
    public GameObject achiPopUpPanel;
    public TextMeshProUGUI achiTitleText; //uilement where the title is displayed
    public TextMeshProUGUI achiDescText; //uielemnt where the description is displayed
    public Image achiIcon;

    private void OnEnable()
    {
        AchievementManager.OnAchievementComplete += StartAchiPopup;
    }
    private void OnDisable()
    {
        AchievementManager.OnAchievementComplete -= StartAchiPopup;
    }

    public void StartAchiPopup(BasicAchievement achi)
    {
        if (inUse)
        {
            StopCoroutine(lastCoroutine);
            Reset();
        }

        achiTitleText.text = achi.Name;
        achiDescText.text = achi.Description;
        achiIcon.sprite = achi.Icon;

        inUse = true;
        lastCoroutine = StartCoroutine(ShowAchiPopUp());
    }

    public IEnumerator ShowAchiPopUp()
    {
        achiPopUpPanel.SetActive(true);
        currentAlphaValue = 1.0f;
        while (inUse)
        {
            // The step uses fixedDeltaTime, not the real time between passes, so each pass lowers
            // alpha by the same amount. For example, with a disableSpeed of 1 and a fixedDeltaTime
            // of 0.02, alpha drops by 0.02 per pass, which takes 50 passes of at least 0.01 s real
            // time each.
            currentAlphaValue -= disableSpeed * Time.fixedDeltaTime;

            // Clamping makes alpha land on exactly zero, so the equality check below is reached
            // and the loop ends.
            if (currentAlphaValue <= 0.0f)
            {
                currentAlphaValue = 0.0f;
            }

            canvasGroup.alpha = currentAlphaValue;

            if (currentAlphaValue == 0)
            {
                achiPopUpPanel.SetActive(false);
                currentAlphaValue = 1.0f;
                inUse = false;
            }

            yield return new WaitForSecondsRealtime(0.01f);
        }
    }
    /// <summary>
    /// Alpha is not restored here. The next ShowAchiPopUp resets it to full before the panel fades
    /// again.
    /// </summary>
    public void Reset()
    {
        inUse = false;
        achiPopUpPanel.SetActive(false);
    }
}
