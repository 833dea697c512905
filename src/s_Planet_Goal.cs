/*
 * Start records the player's starting position. A player who touches this planet is stopped and
 * moved back there. An object tagged Ball that touches it adds a goal and updates the on-screen
 * count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class s_Planet_Goal : MonoBehaviour, IAbstractPlanet
{
    public Transform playerTransform;
    private Vector3 playerStartPoint;
    public int goals;
    public Text goalsText;

    private void Start()
    {
        playerStartPoint = playerTransform.position;
    }

    public void StartPlanetEffect()
    { }

    public void StartPlanetEffectGameObject(GameObject g)
    {
        if (g.tag == "Player")
        {
            s_PlayerPhysicsAndCollisions.instance.StopPlayerMovement();
            playerTransform.position = playerStartPoint;
        }
        else if (g.tag == "Ball")
        {
            // The count continues from whatever value goals already holds and has no upper limit
            // in this code.
            goals++;
            goalsText.text = goals.ToString();
        }
    }

    IEnumerator movePlayerTowardsCenter(Transform t)
    {
        while (true)
        {
            t.position = Vector3.Lerp(t.position, transform.position, 0.05f);
            yield return null;
        }
    }

}
