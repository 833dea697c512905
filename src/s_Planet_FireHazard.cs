/*
 * Kills the player by burning when they touch this planet. Before the kill, it stops their
 * movement and hides the oxygen bubble and trail.
 */
using UnityEngine;

public class s_Planet_FireHazard : MonoBehaviour, IAbstractPlanet
{
    bool playedSound;
    public void StartPlanetEffect()
    { }

    public void StartPlanetEffectGameObject(GameObject g)
    {
        if (g.tag == "Player")
        {
            s_PlayerPhysicsAndCollisions.instance.StopPlayerMovement();
            s_PlayerGameObjectParts.instance.playerOxygenBubble.GetComponent<SpriteRenderer>().enabled = false;
            s_PlayerGameObjectParts.instance.playerTrailRenderer.GetComponent<s_PlayerTrailRenderer>().DisableTrail();

            // The burn sound plays only on the first player contact for this instance, while
            // KillPlayer runs on every contact.
            if (!playedSound)
            {
                s_SoundScript s = s_SoundScript.instance;
                s.PlayAudioClip(s.burnSound);
                playedSound = true;
            }

            s_PlayerDeath.instance.KillPlayer(CauseOfDeath.Burn);
        }
    }

}
