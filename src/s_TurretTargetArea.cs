/*
 * Makes the first player who enters this trigger the turret's target. Later entries are ignored
 * until the turret calls TargetEscaped.
 */
using UnityEngine;

public class s_TurretTargetArea : MonoBehaviour {

	public Transform currentTarget;
	public s_TurretController turretScript;

	public void OnTriggerEnter2D(Collider2D col)
	{
		if(col.tag == "Player")
		{
			if(currentTarget == null)
			{
				currentTarget = col.transform;
				turretScript.SetTarget(currentTarget);
			}
		}
	}

	public void TargetEscaped()
	{
		currentTarget = null;
	}
}
