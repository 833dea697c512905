/*
 * Starts the planet's destruction sequence whenever any object touches it, not only the player. A
 * player touch also plays a thump sound. The first touch of any kind plays a breaking sound at the
 * planet's position.
 */
using UnityEngine;

public class s_Planet_Breaking : MonoBehaviour, IAbstractPlanet
{
    public s_PlanetExplosion explosionScript;
    private bool playedSound;
    private s_SoundScript s;

    private void Start()
    {
        s = s_SoundScript.instance;
    }

    public void StartPlanetEffect()
    { }

    public void StartPlanetEffectGameObject(GameObject g)
    {

        if (g.tag == "Player")
        {
            s_SoundScript a = s_SoundScript.instance;
            if (a != null)
            {
                a.PlayAudioClip(a.thumpSound);
            }
        }

        explosionScript.StartDestructionSequence();
        
        // playedSound is never cleared here, so the breaking sound plays once per component
        // instance across repeated touches.
        if (!playedSound)
        {
            playedSound = true;
            s.PlayLoadedSoundAtPosition(s.breakingPlanetSound, transform.position);
        }

    }

}
