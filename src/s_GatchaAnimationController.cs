using System;
using UnityEngine;

/// <summary>
/// Sits on the gift window. The gift animation calls GiveGift when the gift is shown, and the chest
/// whose id matches chestID pays its rewards.
/// </summary>
public class s_GatchaAnimationController : MonoBehaviour
{
    public static event Action<string> OnGiveReward;

    /// <summary>
    /// Set by the chest that started the animation.
    /// </summary>
    public string chestID;

    public void GiveGift()
    {
        if (OnGiveReward != null)
        {
            OnGiveReward(chestID);
        }
    }
}
