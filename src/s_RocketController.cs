/*
 * A rocket that launches once along its up axis when a switch is pressed and is deactivated on any
 * collision. Hitting a Meteor-tagged collider spawns an explosion, disables nearby meteors with a
 * debris burst at each one, and knocks farther meteors outward.
 */
using UnityEngine;

public class s_RocketController : MonoBehaviour, ISwitchable
{
	public float forceAmount;
	public Transform explosion;
    public ParticleSystem meteorDebris;

    public ParticleSystem rocketParticle;

    bool switchPressed;
	
	// Use this for initialization
	void Start () {
        rocketParticle = transform.Find("RocketParticle").GetComponent<ParticleSystem>();
	}

	public void SwitchPressed()
    {
        if (!switchPressed)
        {
            GetComponent<Rigidbody2D>().AddForce(transform.up * forceAmount);
            rocketParticle.Play();
            switchPressed = true;
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.collider.tag == "Meteor")
        {
            Instantiate(explosion, transform.position, new Quaternion());


            // Meteors within 2.5 units are removed. The single shared debris system is moved to
            // each removed meteor to emit 15 particles there.
            Collider2D[] meteorsCloseBy = Physics2D.OverlapCircleAll(transform.position, 2.5f);

            foreach (Collider2D meteor in meteorsCloseBy)
            {
                if (meteor.tag == "Meteor")
                {
                    meteor.gameObject.SetActive(false);

                    meteorDebris.transform.position = meteor.transform.position;
                    meteorDebris.Emit(15);
                }
            }

            Collider2D[] meteorsToHit = Physics2D.OverlapCircleAll(transform.position, 5.0f);

            foreach (Collider2D meteor in meteorsToHit)
            {
                if (meteor.tag == "Meteor")
                {
                    Rigidbody2D rb = meteor.GetComponent<Rigidbody2D>();
                    Vector2 forceDir = meteor.transform.position - transform.position;
                    // The normalized direction times its magnitude equals the whole offset, so the
                    // impulse grows with distance. For example, a meteor 4 units away gets an
                    // impulse of 400.
                    rb.AddForce(forceDir.normalized * forceDir.magnitude * 100, ForceMode2D.Impulse);
                }
            }
        }

        gameObject.SetActive(false);
    }
}
