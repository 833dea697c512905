/*
 * Plays the thump sound when the player touches this planet and does nothing otherwise. The sound
 * is skipped if no sound instance exists.
 */
using UnityEngine;

public class s_Planet_Basic : MonoBehaviour, IAbstractPlanet
{
    public void StartPlanetEffect()
    { }

    public void StartPlanetEffectGameObject(GameObject g)
    {
        if (g.tag == "Player")
        {
            s_SoundScript s = s_SoundScript.instance;
            if (s != null)
            {
                s.PlayAudioClip(s.thumpSound);
            }
        }
    }

}
