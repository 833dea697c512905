using UnityEngine;

/// <summary>
/// Makes Play and Stop on ps public so animation events can call them. ps must be assigned.
/// </summary>
public class s_ParticleSystemLogic : MonoBehaviour {
    /* s_ParticleSystemLogic.cs
     * Code to be called from Feel prefab to make sure the particlesystems will work in relation to regular animations
     */

    public ParticleSystem ps;

    public void PlayEffect() {
        ps.Play();
    }

    public void StopEffect() {
        ps.Stop();
    }

}
