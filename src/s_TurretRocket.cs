/*
 * A pooled rocket. The turret configures it once and ShootRocket launches it. A coroutine ages it
 * in 0.2-second ticks, and FixedUpdate steers its Rigidbody2D. It accelerates while it has fuel,
 * then spins and slows. It stops and hands off to its explosion script when its life runs out or
 * it touches the player or terrain. ResetRocket hides it again at the spawn point with its start
 * values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class s_TurretRocket : MonoBehaviour {
	
	float moveSpeed;
	float fuelTime;
	float lifeTime;
    float updateFrequency = 0.2f;

    bool hasFuel;

    public bool hasBeenShot;

	float speedIncrease;

	public Rigidbody2D rb;

	Transform currentTarget;
	Vector2 dir;
	float turnSpeed = 200.0f;

	public ParticleSystem rocketParticle;

	public s_RocketExplosion explosionScript;

	bool isExploding;
	bool isSeeking;

	public GameObject rocket;

	void FixedUpdate()
	{
		if(hasBeenShot && !isExploding)
		{
            if (fuelTime > 0)
            {
                if (isSeeking == true)
                {
                    dir = transform.position - currentTarget.position;
                    dir.Normalize();
                    // The z of the cross product of two unit vectors is the sine of the angle
                    // between them, so the turn rate grows with how far off-axis the target is.
                    float rotAmount = Vector3.Cross(dir, transform.right).z;
                    rb.angularVelocity = turnSpeed * rotAmount;
                }

                // Velocity is set outright each physics step along transform.right, which is the
                // axis SetDirection aimed at the target.
                rb.velocity = transform.right * moveSpeed;
            }
            else
            {
                rb.angularVelocity = randomVelocity;
            }
		}
	}

	Vector3 targetDir;
	Quaternion targetRot;

	Vector3 spawnPosition;

	float startSpeed;
	float startLifeTime;
	float startFuelTime;

	float randomVelocity;

	public void SetRocketSettings(float rocketMoveSpeed, float rocketLifeTime, Vector3 rocketPosition, bool seeking, float increase, float rocketFuelTime)
	{
		isSeeking = seeking;
		spawnPosition = rocketPosition;
		startSpeed = rocketMoveSpeed;
		startLifeTime = rocketLifeTime;
		speedIncrease = increase;
		startFuelTime = rocketFuelTime;

		ResetRocket();
	}

	public void ShootRocket(Transform target)
	{
		// The int overload excludes the maximum, so the spin after fuel runs out is 50 to 99
		// degrees per second.
		randomVelocity = Random.Range(50, 100);
		currentTarget = target;
		// The rocket is activated before StartCoroutine, which fails on an inactive GameObject.
		transform.gameObject.SetActive(true);
		rocket.SetActive(true);

		StartCoroutine(RocketFunction());
	}

	void SetDirection()
	{
		targetDir = currentTarget.position - transform.position;
		targetRot = CalculateAimTurn(currentTarget);
        transform.rotation = targetRot;
	}

	IEnumerator RocketFunction()
	{
		SetDirection();

		hasBeenShot = true;

		while(hasBeenShot == true)
		{
			// Each tick removes 0.2 from life and fuel. For example, with start speed 5 and
			// increase 0.2, the speed is 5.2 after the first tick.
			lifeTime -= updateFrequency;
			fuelTime -= updateFrequency;

			if (lifeTime <= 0)
			{
				DeactivateRocket();
			}

			if(isExploding == false && fuelTime > 0)
			{
				moveSpeed += speedIncrease;
			}
            else if(fuelTime < 0)
            {
                // Once fuel is negative, the velocity loses 10% each tick.
                rb.velocity = rb.velocity * 0.9f;
            }

			yield return new WaitForSeconds(updateFrequency);
		}
	}

	void DeactivateRocket()
	{
        Debug.Log("DeactivateRocket");
        // Stopping the coroutines ends the aging loop, and isExploding halts steering and blocks
        // further triggers. hasBeenShot stays true, so the turret skips this rocket until
        // ResetRocket runs.
        StopAllCoroutines();
		rb.velocity = Vector3.zero;
		isExploding = true;

		explosionScript.SetExplosion();
        
		rocket.SetActive(false);
	}

    public void ResetRocket()
    {
		transform.gameObject.SetActive(false);
		moveSpeed = startSpeed;
		transform.position = spawnPosition;
		lifeTime = startLifeTime;
		fuelTime = startFuelTime;
		currentTarget = null;
		isExploding = false;
		hasBeenShot = false;
    }

    void OnTriggerEnter2D(Collider2D col)
	{
		if(isExploding == false)
		{
			switch (col.tag)
			{
				case "Player":
					Debug.Log("Hit player");
					// The player must have s_PlayerPhysicsAndCollisions, because the result is
					// used without a check.
					col.GetComponent<s_PlayerPhysicsAndCollisions>().HitByExplosion();
					DeactivateRocket();
					break;

				case "Ground":
					DeactivateRocket();
					break;
                case "Wall":
                    DeactivateRocket();
                    break;
                case "BreakableWall":
                    DeactivateRocket();
                    break;

                default:
					break;
			}
		}
	}

    public Quaternion CalculateAimTurn(Transform target)
    {
        Vector3 dir = target.transform.position - transform.position;
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        return Quaternion.AngleAxis(angle, Vector3.forward);
    }
}
