/*
 * When the player's collider leaves this trigger, it kills the player with a Boundary cause, or,
 * if killPlayer is false, moves the player back to the origin.
 */
using UnityEngine;

public class s_BoundaryReset : MonoBehaviour
{
    public bool killPlayer = true;

    private void OnTriggerExit2D(Collider2D other)
    {
        if(other.gameObject.tag == "Player")
        {
            if (killPlayer)
            {
                s_PlayerDeath.instance.KillPlayer(CauseOfDeath.Boundary);
            }
            else
            {
                other.transform.position = Vector2.zero;
            }
        }
    }
}
