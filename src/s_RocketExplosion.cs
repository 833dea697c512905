using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A growing trigger circle that pushes the player and meteors and damages breakable walls, then
/// resets its rocket.
/// </summary>
public class s_RocketExplosion : MonoBehaviour
{
    public float explosionForce;
    public float explosionRate;
    public float explosionMaxSize;
    float currentRadius;

    public float explosionDuration;
    float currentDuration;

    bool hasHitPlayer;
    bool exploded;

    bool isExpanding;

    public CircleCollider2D explosionRadius;
    public ParticleSystem explosionParticle;

    public s_TurretRocket turretRocket;

    public void SetExplosion()
    {
        currentDuration = explosionDuration;
        currentRadius = 0;
        gameObject.transform.gameObject.SetActive(true);
        StartCoroutine(Explode());

    }

    IEnumerator Explode()
    {
        explosionParticle.Play();
        exploded = true;
        isExpanding = true;

        while (exploded)
        {
            // explosionRate serves as both the tick length and the amount taken from the duration
            // each tick.
            currentDuration -= explosionRate;

            if (currentDuration > 0)
            {
                if (currentRadius < explosionMaxSize && isExpanding)
                {
                    // The radius grows four times the rate per tick; on reaching the maximum it
                    // drops to zero and stays there for the rest of the duration.
                    currentRadius += explosionRate * 4;
                    if (currentRadius >= explosionMaxSize)
                    {
                        isExpanding = false;
                        currentRadius = 0;
                    }
                    explosionRadius.radius = currentRadius;
                }
            }
            else
            {
                ResetExplosion();
            }
            yield return new WaitForSeconds(explosionRate);
        }
    }

    void ResetExplosion()
    {
        StopAllCoroutines();
        gameObject.transform.gameObject.SetActive(false);
        exploded = false;
        hasHitPlayer = false;
        explosionParticle.Stop();
        explosionParticle.Clear();
        turretRocket.ResetRocket();

    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (exploded)
        {
            switch (col.tag)
            {
                case "Player":
                    // The player is hit at most once per explosion; meteors can be pushed on every
                    // entry.
                    if (!hasHitPlayer)
                    {
                        hasHitPlayer = true;
                        col.GetComponent<s_PlayerPhysicsAndCollisions>().HitByExplosion();
                        AddExplosionForce(col.transform);
                    }

                    break;

                case "Meteor":
                    AddExplosionForce(col.transform);
                    break;

                case "BreakableWall":
                    s_BreakableWall wall = col.transform.GetComponent<s_BreakableWall>();
                    if(wall)
                    {
                        wall.BreakWall();
                    }
                    break;
            }
        }
    }

    void AddExplosionForce(Transform objectToAffect)
    {
        // Get the Rigidbody
        Rigidbody2D rb = objectToAffect.GetComponent<Rigidbody2D>();

        if (rb)
        {
            // The offset is not normalized, so objects farther from the centre get pushed harder.
            Vector2 dir = explosionForce * (objectToAffect.position - transform.position);

            // Apply force in the direction of the collision for bounce 
            rb.AddForce(dir);
        }
    }
}
