/*
 * A trigger laser wall that kills the player on contact. A switch press hides and disables it, and
 * after restartTime seconds a coroutine turns it back on. Presses made before the restart are
 * ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class s_LaserWallController : MonoBehaviour, ISwitchable
{

    BoxCollider2D laserWallCollider;

    bool switchPressed;

    MeshRenderer meshRenderer;

    public float restartTime = 3;

	// Use this for initialization
	void Start () {
        meshRenderer = GetComponent<MeshRenderer>();
        laserWallCollider = GetComponent<BoxCollider2D>();

        // The collider is forced to be a trigger, so the player overlaps the wall and
        // OnTriggerEnter2D does the killing instead of physics blocking the player.
        laserWallCollider.isTrigger = true;
	}
	
	public void SwitchPressed()
    {
        if(switchPressed == false)
        {
            ShutdownLaserWall();
            switchPressed = true;
        }
    }

    IEnumerator RestartLaserWall()
    {
        yield return new WaitForSeconds(restartTime);

        meshRenderer.enabled = true;
        laserWallCollider.enabled = true;

        switchPressed = false;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.tag == "Player")
        {
            print("DIE!");
            s_PlayerDeath.instance.KillPlayer(CauseOfDeath.Laser);
        }
    }

    void ShutdownLaserWall()
    {
        meshRenderer.enabled = false;
        laserWallCollider.enabled = false;

        StartCoroutine("RestartLaserWall");
    }
}
