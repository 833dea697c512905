using System;
using UnityEngine;

/// <summary>
/// A planet's solid core. s_PlayerPhysicsAndCollisions stops the player and grounds it on a
/// "Ground" core; this childs the player to that core so it rides the planet, counts the visit,
/// starts the planet's effect on whatever touches the core and sets the player's checkpoint.
/// </summary>
public class s_PlanetCoreCollide : MonoBehaviour
{
    // Once per planet, for planets reached by a jump: the start planet does not count.
    public static event Action OnPlanetVisited;

    private bool visited;

    void OnCollisionEnter2D(Collision2D col)
    {
        GameObject hit = col.gameObject;
        // Landing is a player hit on a "Ground" core, as s_PlayerPhysicsAndCollisions takes it.
        bool playerLanded = hit.tag == "Player" && tag == "Ground";

        if (playerLanded)
        {
            hit.transform.SetParent(transform);

            if (!visited)
            {
                visited = true;
                if (s_PlayerAction_Jump.instance.jumpCount > 0 && OnPlanetVisited != null)
                {
                    OnPlanetVisited();
                }
            }
        }

        // The planet scripts sit beside the core and decide for themselves what a touch does.
        IAbstractPlanet planet = GetComponent<IAbstractPlanet>();
        if (planet != null)
        {
            planet.StartPlanetEffect();
            planet.StartPlanetEffectGameObject(hit);
        }

        // Recorded after the effect, so a planet that kills gives no checkpoint (SetCheckPoint
        // skips a dead player), and after the childing, since the pose is kept in the core's space.
        if (playerLanded)
        {
            hit.GetComponent<s_CheckpointManager>().SetCheckPoint();
        }
    }

    public void UnChildPlayer(Transform player)
    {
        player.SetParent(null);
    }
}
