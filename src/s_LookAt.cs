/*
 * Each frame, turns toward the Player-tagged object found at Start, by at most rotationSpeed
 * degrees per second.
 */
using UnityEngine;

public class s_LookAt : MonoBehaviour {

	GameObject target;
	public float rotationSpeed;

	// Use this for initialization
	void Start () {
		target = GameObject.FindGameObjectWithTag("Player");
	}
	
	// Update is called once per frame
	void Update () {
		LookAtTarget();
	}

	void LookAtTarget()
	{
		Vector3 dir = target.transform.position - transform.position;
	    dir.Normalize();
	    float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
	    // Atan2 measures from +x, so subtracting 90 makes the up axis face the target. For
	    // example, a target to the right gives an angle of 0 and a z rotation of -90.
	    Quaternion rotTarget = Quaternion.Euler(0f, 0f, angle - 90);
	    transform.rotation = Quaternion.RotateTowards(transform.rotation, rotTarget, rotationSpeed * Time.deltaTime);
	}

}
