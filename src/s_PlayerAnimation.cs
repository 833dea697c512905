using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives the player's Animator by trigger and keeps the name of the state the triggers lead to,
/// because callers branch on it. Triggers wait until LateUpdate, where the Animator would take
/// them, so a trigger set and reset in one call (CancelJump) changes nothing, as in Unity.
/// </summary>
public class s_PlayerAnimation : MonoBehaviour
{
    public static s_PlayerAnimation instance;

    public string flyStateName = "flying";
    private string currentStateName = "idle";

    private Animator animator;
    private List<string> pendingTriggers = new List<string>();

    void Awake()
    {
        // Set in Awake so s_CheckpointManager and s_PlayerTrajectory can read it in their Start.
        instance = this;
        animator = GetComponent<Animator>();
    }

    public void SetAnimatorTrigger(string trigger)
    {
        animator.SetTrigger(trigger);
        if (!pendingTriggers.Contains(trigger))
        {
            pendingTriggers.Add(trigger);
        }
    }

    public void ResetAnimatorTrigger(string trigger)
    {
        pendingTriggers.Remove(trigger);
    }

    public void ResetAnimatorTriggers()
    {
        pendingTriggers.Clear();
    }

    public bool CurrentAnimIsName(string stateName)
    {
        return currentStateName == stateName;
    }

    public void ForcePlayAnimation(string stateName)
    {
        currentStateName = stateName;
    }

    void LateUpdate()
    {
        // The callers check the state before they set ChargeJump, Land, LowOxygen and
        // NormalOxygen, so those go from any state. The low-oxygen state is named as
        // s_PlayerPhysicsAndCollisions checks it on landing.
        foreach (string trigger in pendingTriggers)
        {
            switch (trigger)
            {
                case "ChargeJump": currentStateName = "charging"; break;
                case "CancelJump":
                    if (currentStateName == "charging") currentStateName = "idle";
                    break;
                case "Jump":
                case "Flying":
                case "NormalOxygen": currentStateName = flyStateName; break;
                case "Land": currentStateName = "landing"; break;
                case "LowOxygen": currentStateName = "low oxygen2"; break;
                case "Win_Blackhole": currentStateName = "win_blackhole"; break;
            }
        }
        pendingTriggers.Clear();
    }

    /// <summary>
    /// Turns the body to face the side of the player that the point is on: the renderer is a
    /// child of the player, so left and right are taken along the player's own x axis.
    /// </summary>
    public void ChangePlayerHeading(Vector3 target)
    {
        float side = transform.parent.InverseTransformPoint(target).x;
        if (side != 0)
        {
            transform.localRotation = Quaternion.Euler(0, side < 0 ? 180f : 0f, 0);
        }
    }

    /// <summary>
    /// A loaded checkpoint puts the player grounded on a planet, so the Animator starts over in
    /// its default, idle state.
    /// </summary>
    public void LoadCheckpoint()
    {
        pendingTriggers.Clear();
        animator.Rebind();
        currentStateName = "idle";
    }
}
