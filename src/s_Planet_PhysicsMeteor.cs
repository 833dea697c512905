/*
 * Reacts to contact by what it touches. The player only triggers a hit sound. An object whose
 * layer is in layersThatDestroyAsteroid triggers smoke and a breaking sound and deactivates this
 * meteor. Any other object leaves it unchanged.
 */
using UnityEngine;

public class s_Planet_PhysicsMeteor : MonoBehaviour, IAbstractPlanet
{
    public LayerMask layersThatDestroyAsteroid;
    private int layer;
    private s_SoundScript soundScript;

    public void StartPlanetEffect()
    { }

    public void StartPlanetEffectGameObject(GameObject g)
    {
        layer = g.layer;
        soundScript = s_SoundScript.instance;

        // The player check comes first, so a player whose layer is also in the mask never destroys
        // the meteor.
        if (g.tag == "Player")
        {
            soundScript.PlayAudioClip(soundScript.hitBodySound);
        }
        else if (layersThatDestroyAsteroid.value == (layersThatDestroyAsteroid.value | (1 << layer)))
        {
            s_PlayerParticleEffects.instance.EmitAtPositionRandomize(s_PlayerParticleEffects.instance.SmokeParticlesBig, 30, 50, transform.position);
            soundScript.PlayLoadedSoundAtPosition(soundScript.asteroidBreaksOnPlanetSound, transform.position);
            gameObject.SetActive(false);
        }

    }

}
