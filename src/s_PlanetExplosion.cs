using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The exploding planet's sequence: a touch (s_Planet_Breaking) starts a countdown of
/// explosionDelay seconds, then the planet's parts fly apart and the intact planet is hidden. A
/// player standing on it is blown off (HitByExplosion, as a rocket does); it does not die.
/// </summary>
public class s_PlanetExplosion : MonoBehaviour
{
    // Raised when this planet explodes; the "break planets" tasks count it.
    public static event Action OnPlayerPlanetExplosion;

    public float explosionDelay = 3f;
    [Tooltip("Speed, away from the planet's centre, given to the parts and to a player standing on it.")]
    public float explosionForce = 5f;
    public bool isExploding;
    public bool hasExploded;

    // The planet's pieces, and what goes when it breaks (the core, its gravity field).
    public s_ExplodingPlanetPart[] parts;
    public GameObject[] hideOnExplosion;

    public void StartDestructionSequence()
    {
        // Every touch calls this, so only the first starts the countdown.
        if (isExploding || hasExploded)
        {
            return;
        }
        isExploding = true;
        StartCoroutine(Destruction());
    }

    IEnumerator Destruction()
    {
        yield return new WaitForSeconds(explosionDelay);
        isExploding = false;
        hasExploded = true;

        // The player is blown off before the core is hidden, or it would go with its parent.
        s_PlayerPhysicsAndCollisions player = s_PlayerPhysicsAndCollisions.instance;
        s_PlanetCoreCollide core = GetComponentInChildren<s_PlanetCoreCollide>();
        if (core != null && player.transform.parent == core.transform)
        {
            player.HitByExplosion();
            player.ChangePlayerVelocity((player.transform.position - transform.position).normalized * explosionForce);
        }

        foreach (s_ExplodingPlanetPart part in parts)
        {
            part.rigidBody.velocity = (part.transform.position - transform.position).normalized * explosionForce;
        }
        foreach (GameObject g in hideOnExplosion)
        {
            g.SetActive(false);
        }

        if (OnPlayerPlanetExplosion != null)
        {
            OnPlayerPlanetExplosion();
        }
    }

    /// <summary>
    /// Puts the planet back whole (checkpoint load). A planet that was counting down when the
    /// checkpoint was saved starts its countdown again from the full delay.
    /// </summary>
    public void ResetPlanet(bool wasExploding)
    {
        StopAllCoroutines();
        isExploding = false;
        hasExploded = false;

        foreach (s_ExplodingPlanetPart part in parts)
        {
            part.SetValuesToOriginal();
        }
        foreach (GameObject g in hideOnExplosion)
        {
            g.SetActive(true);
        }

        if (wasExploding)
        {
            StartDestructionSequence();
        }
    }
}
