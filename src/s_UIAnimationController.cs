/*
 * Plays open and close animations by setting an animator bool, named by the configured string, to
 * true. Separate helpers switch uiElement on or off, and they do nothing when it is not assigned.
 */
using UnityEngine;

public class s_UIAnimationController : MonoBehaviour
{
    public string openTrigger;
    public string closeTrigger;
    public GameObject uiElement;

    public void CloseUIElement()
    {
        if (uiElement != null)
        {
            uiElement.SetActive(false);
        }
    }
    public void OpenUIElement()
    {
        if (uiElement != null)
        {
            uiElement.SetActive(true);
        }
    }


    public void Open()
    {
        // An `is string` test is false for null, so an unset name skips the animation.
        if (openTrigger is string)
        {
            PlayAnimation(openTrigger);
        }
    }
    public void Close()
    {
        if (closeTrigger is string)
        {
            PlayAnimation(closeTrigger);
        }
    }
    public void PlayAnimation(string trigger)
    {
        // The bool is set to true and never reset here. After both Open and Close have run, both
        // parameters stay true. The Animator is looked up on every call.
        GetComponent<Animator>().SetBool(trigger, true);
    }
}
