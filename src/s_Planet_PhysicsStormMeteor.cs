/*
 * A meteor that lives for lifeTimeInSeconds after each enable. OnEnable starts a fresh countdown
 * that ends in DisableMeteor, which emits a small smoke puff and deactivates the object. Contact
 * with the player plays a hit sound. Contact with a layer in the mask destroys the meteor early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class s_Planet_PhysicsStormMeteor : MonoBehaviour, IAbstractPlanet
{
    public LayerMask layersThatDestroyAsteroid;
    private int layer;
    private s_SoundScript soundScript;
    private s_PlayerParticleEffects ppe;
    /// <summary>
    /// Holds the running countdown so DisableMeteor can stop that specific coroutine.
    /// </summary>
    IEnumerator coroutine;

    public float lifeTimeInSeconds = 5f;

    public void StartPlanetEffect()
    { }

    private void Start()
    {
        ppe = s_PlayerParticleEffects.instance;
    }

    private void OnEnable()
    {
        // Because OnEnable runs on every re-enable, each reuse of the object gets a full lifetime,
        // 5 seconds by default.
        coroutine = LifeCountdown();
        StartCoroutine(coroutine);
    }

    public void StartPlanetEffectGameObject(GameObject g)
    {
        layer = g.layer;
        soundScript = s_SoundScript.instance;

        if (g.tag == "Player")
        {
            soundScript.PlayAudioClip(soundScript.hitBodySound);
        }
        else if (layersThatDestroyAsteroid.value == (layersThatDestroyAsteroid.value | (1 << layer)))
        {
            EmitPoofSmoke();
            soundScript.PlayLoadedSoundAtPosition(soundScript.asteroidBreaksOnPlanetSound, transform.position);
            // Deactivating the object also stops its running coroutines in Unity, so the countdown
            // does not fire afterwards.
            gameObject.SetActive(false);
        }

    }

    public void EmitPoofSmoke()
    {
        // Passes 2 and 6 where the other planets' collision smoke passes 30 and 50.
        ppe.EmitAtPositionRandomize(ppe.SmokeParticlesBig, 2, 6, transform.position);
    }

    public void DisableMeteor()
    {
        StopCoroutine(coroutine);
        EmitPoofSmoke();
        gameObject.SetActive(false);
    }

    public IEnumerator LifeCountdown()
    {
        yield return new WaitForSeconds(lifeTimeInSeconds);
        DisableMeteor();
    }
}
