using System;
using UnityEngine;

/// <summary>
/// A planet's gravity field, on the trigger collider (tag "GravityArea") around the planet. It
/// pulls the bodies inside toward its centre and tells when the player enters it.
/// </summary>
public class s_PlanetGravity : MonoBehaviour
{
    // True when the player had entered this field before.
    public static event Action<bool> OnPlayerHitGravityField;

    // Force along the line from the centre to the body, times the fixed step. Negative pulls in,
    // as the jump preview (s_PlayerTrajectory) reads it.
    public float pullForce = -300f;
    // While false the field pulls nothing: a black hole that took the player, a portal just used.
    public bool attract = true;
    public bool canRestoreOxygen = true;

    private bool visited;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            bool alreadyVisited = visited;
            visited = true;
            if (OnPlayerHitGravityField != null)
            {
                OnPlayerHitGravityField(alreadyVisited);
            }
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        Rigidbody2D body = other.GetComponent<Rigidbody2D>();
        if (!attract || body == null)
        {
            return;
        }

        // A body childed to a planet core rests on it (a landed player) and is not pulled.
        Transform parent = body.transform.parent;
        if (parent != null && parent.GetComponent<s_PlanetCoreCollide>())
        {
            return;
        }

        // With mass 1 each step adds pullForce·dt² of speed, the step the jump preview draws.
        Vector2 away = ((Vector2)body.transform.position - (Vector2)transform.position).normalized;
        body.AddForce(away * pullForce * Time.fixedDeltaTime);
    }
}
