/*
 * Turns this object about z by a scaled amount per call.
 */
using UnityEngine;

public class s_RotateCamera : MonoBehaviour {

    public float rotationMultiplier = 1f;

    public void RotateCamera(float amount) {

        Vector3 currentRotation = transform.rotation.eulerAngles;
        // Lerp at t = 1 returns its end value, so z just gains amount × rotationMultiplier.
        Vector3 newRotation = Vector3.Lerp(currentRotation, new Vector3(currentRotation.x, currentRotation.y, currentRotation.z + (amount * rotationMultiplier)), 1);

        transform.rotation = Quaternion.Euler(newRotation);

    }

}
