using System.Collections;
using UnityEngine;

//Functions to control different particle effects
public class s_PlayerParticleEffects : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, not Awake, so it is only set once this component's Start has run.
    /// </summary>
    public static s_PlayerParticleEffects instance;

    #region Variables
    #region ParticleEffects
    public ParticleSystem SmokeParticles;
    public ParticleSystem SmokeParticlesBig;
    public ParticleSystem burnSmokeParticles;
    public ParticleSystem laserDeathParticles;
    public ParticleSystem JetpackBurst;
    public ParticleSystem ShockSmokeParticles;
    public ParticleSystem PhaseBurnParticles;
    #endregion
    #endregion

    // Use this for initialization
    void Start ()
    {
        instance = this;	
	}
	
    //Emit an amount of particles at position until finished
    public void EmitAtPosition(ParticleSystem ps, int amount, Vector3 pos)
    {
        if (ps != null)
        {
            // Only the transform moves, and it is put back right after Emit, so the system's own
            // placement is unchanged for later calls.
            Vector3 oldPos = ps.transform.position;
            ps.transform.position = pos;
            ps.Emit(amount);
            ps.transform.position = oldPos;
        }
        else
        {
            Debug.Log("Non-existent particle system in EmitAtPosition!");
        }
    }

    //Randomize the amount between min/max
    public void EmitAtPositionRandomize(ParticleSystem ps, int minimumAmount, int maximumAmount, Vector3 pos)
    {
        // The int overload of Random.Range excludes the maximum: (5, 10) gives 5 to 9, and equal
        // bounds give the minimum.
        int amount = Random.Range(minimumAmount, maximumAmount);
        EmitAtPosition(ps, amount, pos);
    }

    //Emit particles once
    public void EmitOnce(ParticleSystem ps, int amount)
    {
        if (ps != null)
        {
            ps.Emit(amount);
        }
        else
        {
            Debug.Log("Non-existent particle system in EmitOnce!");
        }
    }

    //Randomize the amount between min/max
    public void EmitOnceRandomize(ParticleSystem ps, int minimumAmount, int maximumAmount)
    {
        int amount = Random.Range(minimumAmount, maximumAmount);
        EmitOnce(ps, amount);
    }

    //Emit particles until told to stop
    public void EmitContinuous(ParticleSystem ps)
    {
        // No null check here, so ps must be assigned.
        ps.Play();
    }

    //Emit particles for a certain length of time, and stop them at a certain point
    public void EmitContinuousAtPosition(ParticleSystem ps, Vector3 pos, float time)
    {
        // The coroutine runs on this component, so disabling it before the time ends leaves the
        // system playing.
        StartCoroutine(EmitParticleForTime(ps, time, pos));
    }

    //Emit particles for a certain amount of time, and stop them at a certain point
    IEnumerator EmitParticleForTime(ParticleSystem ps, float time, Vector3 pos)
    {
        Vector3 oldPos = ps.transform.localPosition;
        ps.transform.position = pos;
        ps.Play();
        yield return new WaitForSeconds(time);
        ps.Stop();
        ps.transform.localPosition = oldPos;
    }
}
