/*
 * Sends a bullet toward a target with a single force, counts its lifetime down each frame, and
 * deactivates it on timeout, on touching Ground, or on touching the player, whom it kills.
 * hasBeenShot is true only while the bullet is in flight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class s_BulletBehavior : MonoBehaviour {
    
	public bool hasBeenShot;
	public Rigidbody2D rb;

	Transform currentTarget;
	float moveSpeed = 5f;
    float lifeTime = 100f;

	Vector3 dir;

	void Start () {
        rb = GetComponent<Rigidbody2D>();
	}

	public void SetBulletSettings(float bulletMoveSpeed, float bulletLifeTime, Vector3 bulletPosition, Transform target)
	{
		currentTarget = target;
		hasBeenShot = true;
		transform.position = bulletPosition;
		moveSpeed = bulletMoveSpeed;
        lifeTime = bulletLifeTime;
        // The object must be active before StartCoroutine, because Unity cannot start a coroutine
        // on an inactive GameObject.
        transform.gameObject.SetActive(true);

        StartCoroutine("LifetimeCountdown");

        LaunchBullet();
	}

	void LaunchBullet()
	{
		dir = currentTarget.transform.position - transform.position;
		dir = dir.normalized;
		// The force is applied once only; after this the Rigidbody2D moves on its own under drag
		// and gravity.
		rb.AddForce(dir * moveSpeed);
    }


    IEnumerator LifetimeCountdown()
    {
        while (lifeTime > 0)
        {
            lifeTime -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        DeactivateBullet();
    }



    void DeactivateBullet()
	{
		transform.gameObject.SetActive(false);
		hasBeenShot = false;
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		switch (col.tag)
		{
			case "Player":
                s_PlayerDeath.instance.KillPlayer(CauseOfDeath.Laser);
				DeactivateBullet();
				break;

			case "Ground":
				DeactivateBullet();
				break;

			default:
				break;
		}
	}
}
