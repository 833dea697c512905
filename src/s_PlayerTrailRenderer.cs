using UnityEngine;
using System.Collections;

//Controls the trail renderer on the player
public class s_PlayerTrailRenderer : MonoBehaviour 
{
	//Variables
	public TrailRenderer trailRend; //The trail renderer
	public float timeDisabled = 0.2f; //The amount of time it is disabled (clears the current and starts new trail)

	//Can be called to set the trail as inactive
	public void ResetTrail()
	{
	    StartCoroutine(resetTrailRenderer());
	}

	//This resets the time of the trail renderer
	IEnumerator resetTrailRenderer()
	{
		// Negative time clears existing trail points, and negating again restores the magnitude:
		// 0.5 becomes -0.5 for 0.2 s, then 0.5.
		trailRend.time = -trailRend.time; //toggle between +ve & -ve time.  -ve time removes all trail bits
		yield return new WaitForSeconds(timeDisabled); //wait a set time, enabling tracking of bits again.
		trailRend.time = -trailRend.time; //return -ve time back to original +ve value      
	}

    //Deactivate the trail
    public void DisableTrail()
    {
        trailRend.enabled = false;
    }

    public void EnableTrail()
    {
        trailRend.enabled = true;
    }
}
