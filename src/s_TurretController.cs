/*
 * Fires pooled rockets from bulletScripts, driven by one coroutine that runs every frame while
 * isActive is true. In constant mode it shoots at bulletTargetPosition. Otherwise it aims and
 * shoots only when the target area has supplied currentTarget and the player is inside this
 * turret's own trigger. When there is no target, it can sweep turnJoint back and forth.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class s_TurretController : MonoBehaviour {

	public bool isActive;
	public float rocketSpeed = 5;
	public float rocketFuelTime = 2;
	public float rocketLifeTime = 2;
	public float fireRate = 0.5f;
	float fireRateWaitTime;
	public float speedIncrease = 0.2f;
	public float angleOfRotation = 90;

	[Tooltip("If true, this turret keeps shooting all the time, otherwise shoots only when someone enters the trigger collider.")]
	public bool shootsConstantly;

	public bool isSeeking;

	Transform currentTarget;


	[Tooltip("The turn speed of the turret.")]
	[Range(0, 2)]
	public float passiveTurnSpeed = 0.8f;

	[Range(0, 5)]
	public float followTargetTurnSpeed = 3.0f;

	Transform objectInArea;

	[Tooltip("If true, this turret will turn to face the player.")]
	public bool rotatesBetweenTwoPointsWhenNoTarget;


	Vector3 startRotationEuler;

	[Tooltip("The part of the gameobject that should be turned.")]
	public Transform turnJoint;


	[Tooltip("The spawn point for bullets.")]
	public GameObject bulletSpawnPosition;
	public GameObject bulletTargetPosition;

	public ParticleSystem shootParticles;

	float maxRotation;
	float minRotation;

    bool findingBullet;
    
	public s_TurretTargetArea targetAreaScript;

	public List<s_TurretRocket> bulletScripts;

	public void Start ()
	{
        fireRateWaitTime = 0.5f;
        maxRotation = startRotationEuler.z + angleOfRotation;
		minRotation = startRotationEuler.z - angleOfRotation;
		startRotationEuler = turnJoint.transform.localEulerAngles;

		if(shootsConstantly == true)
		{
			currentTarget = bulletTargetPosition.transform;
			isSeeking = false;
		}

		// At Start, every pooled rocket receives the same speed, lifetime, spawn point, seeking
		// flag, speed increase and fuel time.
		foreach (s_TurretRocket rocket in bulletScripts)
		{
			rocket.SetRocketSettings(rocketSpeed, rocketLifeTime, bulletSpawnPosition.transform.position, isSeeking, speedIncrease, rocketFuelTime);
		}

        StartCoroutine(TurretFunctions()); 
	}

	void Shoot()
	{
		// This counts down by frame time. It starts at 0.5 whatever fireRate is, and it is reset
		// to fireRate after each shot.
		if(fireRateWaitTime > 0)
		{
			fireRateWaitTime -= Time.deltaTime;
		}
		else
		{
			findingBullet = true;
			// Fires the first rocket that has not been shot, and ends the loop by setting i to
			// Count. If every rocket is busy, the wait stays at or below zero and the search is
			// retried the next frame.
			for (int i = 0; i < bulletScripts.Count; i++)
			{
				if (!bulletScripts[i].hasBeenShot)
				{
					fireRateWaitTime = fireRate;
					shootParticles.Play();
					bulletScripts[i].ShootRocket(currentTarget);
					i = bulletScripts.Count;
				}
			}
		}



	}

	IEnumerator TurretFunctions()
	{
		float timer = 0;

		float angle = 0;

		// isActive is read only here, so once it is false the loop ends and Start does not restart
		// it.
		while (isActive == true)
		{
			if(shootsConstantly == false)
			{
				if (currentTarget != null && objectInArea != null)
				{
					Quaternion rot = CalculateAimTurn(currentTarget);
					turnJoint.rotation = Quaternion.Lerp(turnJoint.rotation, rot, followTargetTurnSpeed * Time.deltaTime);

					Shoot();
				}
				else
				{
					if(rotatesBetweenTwoPointsWhenNoTarget == true)
					{
						// The sweep runs between -angleOfRotation and +angleOfRotation. For
						// example, with passiveTurnSpeed 0.8, one full swing takes 2π/0.8, about
						// 7.9 seconds.
						angle = Mathf.Sin (timer * passiveTurnSpeed) * angleOfRotation;
						turnJoint.transform.localRotation = Quaternion.AngleAxis(angle, new Vector3(0, 0, 1));
						timer += Time.deltaTime;
					}
				}
			}
			else
			{
				Shoot();

				if(rotatesBetweenTwoPointsWhenNoTarget == true)
				{
					angle = Mathf.Sin(timer*passiveTurnSpeed) * angleOfRotation;
					turnJoint.transform.localRotation = Quaternion.AngleAxis(angle, new Vector3(0, 0, 1));
					timer += Time.deltaTime;
				}
			}

			yield return new WaitForEndOfFrame();
		}
	}

	public Quaternion CalculateAimTurn(Transform target)
	{
		// Returns a z rotation that points the +x axis from the turret toward the target.
		Vector3 dir = target.transform.position - transform.position;
		float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
		return Quaternion.AngleAxis(angle, Vector3.forward);
	}


	public void SetTarget(Transform target)
	{
		currentTarget = target;
	}

	public void OnTriggerEnter2D(Collider2D col)
	{
		if(col.tag == "Player")
		{
			if(currentTarget == null)
			{
				objectInArea = col.transform;
			}
		}
	}

	public void OnTriggerExit2D(Collider2D col)
	{
		if(col.tag == "Player")
		{
			objectInArea = null;
			// Clears the target and area script too so the player can be picked up again.
			if(currentTarget != null)
			{
				currentTarget = null;
				targetAreaScript.TargetEscaped();
			}
		}
	}
}
