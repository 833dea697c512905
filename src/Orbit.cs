using UnityEngine;

public class Orbit : MonoBehaviour
{
    #region Values
    public GameObject cube; // The game object this object is going to orbit
    public Transform center; // The object this object is going to orbit
    public Vector3 axis = Vector3.up; // Default to vertical orbit.
    public float radius = 2f; // How close we can get to the central object
    public float radiusSpeed = 0.5f; // How slowly we will close the gap
    public float rotationSpeed = 80.0f; // How fast we will rotate on our orbit
    public Vector3 desiredPosition; // here we will store how where want to be to orbit
    #endregion

    void Start()
    {
        // The cube's transform overrides any center set in the inspector.
        center = cube.transform;
        // Snaps onto the orbit radius at start, keeping the current direction from the center.
        transform.position = (transform.position - center.position).normalized * radius + center.position;
    }

    void Update()
    {
        transform.RotateAround(center.position, axis, rotationSpeed * Time.deltaTime);
        // Rotate first, then pull back towards the radius at radiusSpeed units per second to
        // correct drift.
        desiredPosition = (transform.position - center.position).normalized * radius + center.position;
        transform.position = Vector3.MoveTowards(transform.position, desiredPosition, Time.deltaTime * radiusSpeed);
    }
}
