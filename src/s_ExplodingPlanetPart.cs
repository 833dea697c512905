/*
 * Records a part's local transform when it starts, so the part can later be put back.
 * SetValuesToOriginal halts its Rigidbody, restores the recorded local position, rotation and
 * scale, and reactivates the object.
 */
using UnityEngine;

public class s_ExplodingPlanetPart : MonoBehaviour
{
    public Vector3 startPosition;
    public Quaternion startRotation;
    public Vector3 startScale;
    public Rigidbody rigidBody;

    private void Start()
    {
        SetStartValues();
    }

    private void SetStartValues()
    {
        // Local values are stored, so a restore places the part relative to its parent even if the
        // parent has moved since.
        startPosition = gameObject.transform.localPosition;
        startRotation = gameObject.transform.localRotation;
        startScale = gameObject.transform.localScale;
    }

    public void SetValuesToOriginal()
    {
        // Velocities are cleared before the transform is reset, so the part does not carry on with
        // its old momentum.
        rigidBody.velocity = Vector3.zero;
        rigidBody.angularVelocity = Vector3.zero;        
        gameObject.transform.localPosition = startPosition;
        gameObject.transform.localRotation = startRotation;
        gameObject.transform.localScale = startScale;
        gameObject.transform.gameObject.SetActive(true);
    }

}
