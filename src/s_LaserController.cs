/*
 * Each frame, draws a laser from this object along its up axis. The line stops at the first
 * collider the raycast hits within 100 units, and the player is killed when that collider is
 * tagged Player.
 */
using UnityEngine;

public class s_LaserController : MonoBehaviour
{
	/// <summary>
	/// A value of -1 sets every bit, so by default the raycast tests all layers.
	/// </summary>
	public LayerMask layerMask = -1;

	private LineRenderer lineRenderer;
	private bool playerFound;

	// Use this for initialization
	private void Start ()
	{
		lineRenderer = GetComponent<LineRenderer> ();
		lineRenderer.enabled = true;
	}

	private void Update()
    {
		Ray2D ray = new Ray2D (transform.position, transform.up);
        lineRenderer.SetPosition(0, ray.origin);
        lineRenderer.SetPosition(1, ray.GetPoint(100f));

        RaycastHit2D hit = Physics2D.Raycast(ray.origin, transform.up, 100, layerMask.value);
        if (hit.transform != null)
        {
            lineRenderer.SetPosition(1, hit.point);

            if (hit.transform.tag == "Player")
            {
                s_PlayerDeath.instance.KillPlayer(CauseOfDeath.Laser);
            }
        }
        else
        {
            lineRenderer.SetPosition(1, ray.GetPoint(100f));
        }
    }

	void OnTriggerEnter2D ( Collider2D col )
	{

	}
}
