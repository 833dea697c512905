/*
 * Ends the level when the player reaches this planet. The player's movement and the planet's
 * attraction stop, and the oxygen bubble sprite is hidden. The planet's own collider is disabled
 * so the trigger cannot repeat, and the player state becomes Finished. A coroutine then keeps
 * drawing the player toward the centre until a checkpoint load stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class s_Planet_BlackHole : MonoBehaviour, IAbstractPlanet
{
    public s_PlanetGravity gravityScript;
    public void StartPlanetEffect()
    { }

    private void OnEnable()
    {
        s_CheckpointManager.OnLoadCheckpoint -= LoadCheckpoint;
        s_CheckpointManager.OnLoadCheckpoint += LoadCheckpoint;
    }

    private void OnDisable()
    {
        s_CheckpointManager.OnLoadCheckpoint -= LoadCheckpoint;
    }

    public void LoadCheckpoint()
    {
        StopAllCoroutines();
    }

    public void StartPlanetEffectGameObject(GameObject g)
    {
        if (g.tag == "Player")
        {
            s_PlayerPhysicsAndCollisions.instance.StopPlayerMovement();
            gravityScript.attract = false;

            s_PlayerGameObjectParts.instance.playerOxygenBubble.GetComponent<SpriteRenderer>().enabled = false;

            GetComponent<Collider2D>().enabled = false;

            s_PlayerState.instance.ChangePlayerState(PlayerState.Finished);
            StartCoroutine(movePlayerTowardsCenter(g.transform));
            s_PlayerVictory.instance.PlayerPassedLevel();
        }
    }

    /// <summary>
    /// Each frame moves the player 5% of the remaining distance: 10 units away becomes 9.5, then
    /// 9.025. The pull slows but never finishes, so it runs until StopAllCoroutines is called or
    /// the object is disabled.
    /// </summary>
    IEnumerator movePlayerTowardsCenter(Transform t)
    {
        while (true)
        {
            t.position = Vector3.Lerp(t.position, transform.position, 0.05f);
            yield return null;
        }
    }

}
