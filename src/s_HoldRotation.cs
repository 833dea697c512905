/*
 * Every 0.1 seconds after Start, sets each Euler angle whose hold flag is on to its fixed value
 * and keeps the object's current angle on the other axes. The flags and angles are re-read on each
 * pass, so changes made at runtime take effect on the next pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//Holds the rotation of the object constantly
public class s_HoldRotation : MonoBehaviour 
{
	public bool holdX;
	public bool holdY;
	public bool holdZ;
	public float xRotation;
	public float yRotation;
	public float zRotation;

	float newRotX;
	float newRotY;
	float newRotZ;
	Transform t;

	// Use this for initialization
	void Start () 
	{
		t = transform;
		StartCoroutine(HoldRotation());
	}

	IEnumerator HoldRotation()
	{
		while (Time.timeScale >= 0)
		{
		Vector3 rot = t.rotation.eulerAngles;
		if (holdX) { newRotX = xRotation; } else { newRotX = rot.x; }
		if (holdY) { newRotY = yRotation; } else { newRotY = rot.y; }
		if (holdZ) { newRotZ = zRotation; } else { newRotZ = rot.z; }
		t.rotation = Quaternion.Euler(new Vector3(newRotX,newRotY,newRotZ));
		// Other code can rotate a held axis between passes, and it snaps back at the next pass.
		yield return new WaitForSeconds(0.1f);
		}
	}
}
