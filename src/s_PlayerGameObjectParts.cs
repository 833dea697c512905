/*
 * Holds Inspector references to the player's child parts and exposes them through a static
 * instance set in Awake, so scripts such as the jump can reach the renderer in their Start.
 */
using UnityEngine;

public class s_PlayerGameObjectParts : MonoBehaviour
{
    public static s_PlayerGameObjectParts instance = null;
    public Transform PlayerParent;
    public Transform PlayerRenderer;
    public Transform PlayerParticleEffects;
    public Transform PlayerJumpLineRenderer;
    public Transform playerTrailRenderer;
    public Transform playerOxygenBubble;
    public Transform playerPowerUpsParent;


    void Awake() {
        instance = this;
    }
}
