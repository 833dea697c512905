using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Catches the player, holds them at the barrel, and fires them toward shootTarget; it can sweep
/// while idle.
/// </summary>
public class s_SpaceCannon : MonoBehaviour
{
    public bool isActive;

    bool playerInside;

    public GameObject shootTarget;
    public float shootForce;

    public bool cannonTurns;
    public Collider2D barrelCol;
    Rigidbody2D playerRb;

    Vector3 dir;

    Transform player;
    public Transform turnJoint;

    public float angleOfRotation = 90f;
    public float passiveTurnSpeed = 0.8f;

    bool isShooting;
    float currentTime;
    public float rechargeTime = 0.5f;

    // Start is called before the first frame update
    void Start()
    {
        if (cannonTurns)
        {
            StartCoroutine(TurnCannon());
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShootPlayer()
    {
        if (playerInside)
        {
            Debug.Log("ShootPlayer");
            // The sweep pauses for rechargeTime after a shot.
            currentTime = rechargeTime;
            isShooting = true;
            UnChildPlayer();
            dir = shootTarget.transform.position - player.position;
            // Normalizing makes the launch strength depend only on shootForce, not on distance to
            // the target.
            dir = dir.normalized * shootForce;
            player.GetComponent<s_PlayerPhysicsAndCollisions>().AddVectorForceToPlayer(dir);
            UnChildPlayer();
            playerInside = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            player = col.gameObject.transform;
            playerRb = player.GetComponent<Rigidbody2D>();
            player.GetComponent<s_PlayerPhysicsAndCollisions>().StopPlayerMovement();
            ParentPlayer();
            // The barrel collider is turned off once the player is caught and is never turned back
            // on here.
            barrelCol.enabled = false;
            playerInside = true;
        }
    }

    void ParentPlayer()
    {
        player.SetParent(transform);
        // The player snaps to the cannon's origin while held.
        player.localPosition = new Vector3(0, 0, 0);
    }

    public void UnChildPlayer()
    {
        player.SetParent(null);
    }

    IEnumerator TurnCannon()
    {
        float timer = 0;
        float angle = 0;


        while (isActive)
        {
            if (!isShooting)
            {
                // A sine sweep from -angleOfRotation to +angleOfRotation degrees; the phase
                // freezes while recharging.
                angle = Mathf.Sin(timer * passiveTurnSpeed) * angleOfRotation;
                turnJoint.transform.localRotation = Quaternion.AngleAxis(angle, new Vector3(0, 0, 1));
                timer += Time.deltaTime;
            }
            else
            {
                currentTime -= Time.deltaTime;
                if (currentTime <= 0)
                {
                    isShooting = false;
                }


            }
            yield return new WaitForEndOfFrame();
        }
    }
}
