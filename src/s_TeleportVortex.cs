using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves the player to the linked portal, briefly muting that portal so the player is not sent
/// straight back.
/// </summary>
public class s_TeleportVortex : MonoBehaviour
{

    public delegate void TeleportAction();
    public static event TeleportAction OnPlayerEnterTeleport;

    public Transform otherPortal;
    public Collider2D otherPortalCollider;
    public s_PlanetGravity otherPortalGravityScript;
    public s_TeleportVortex otherVortexScript;

    public bool dontRegisterNextTriggerEnter;

    s_SoundScript soundScript;

    float timeCollidersAreDisabled = 0.5f;

    // Start is called before the first frame update
    void Start()
    {
        soundScript = s_SoundScript.instance;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!dontRegisterNextTriggerEnter)
        {
            if (other.transform.tag == "Player")
            {
                if (OnPlayerEnterTeleport != null) OnPlayerEnterTeleport();
                // Collision with the exit portal is ignored and its pull switched off so the
                // player doesn't bounce back at once.
                Physics2D.IgnoreCollision(otherPortalCollider, other);
                otherVortexScript.dontRegisterNextTriggerEnter = true;
                otherPortalGravityScript.attract = false;

                soundScript.PlayLoadedSoundAtPosition(soundScript.teleportVortexSound, transform.position, false);

                // The player is moved by setting the transform, so velocity carries over through
                // the teleport.
                other.transform.position = otherPortal.transform.position;

                // Clears the trail so no streak is drawn across the jump.
                other.GetComponentInChildren<s_PlayerSkin>().ClearTrailRenderer();
            }
        }

    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.transform.tag == "Player")
        {
            // The exit portal comes back 0.5 s after the player leaves this one.
            StartCoroutine(EnableCollider(other));
        }
    }

    IEnumerator EnableCollider(Collider2D other)
    {
        yield return new WaitForSeconds(timeCollidersAreDisabled);
        Physics2D.IgnoreCollision(otherPortalCollider, other, false);
        otherPortalGravityScript.attract = true;
        otherVortexScript.dontRegisterNextTriggerEnter = false;
    }
}
