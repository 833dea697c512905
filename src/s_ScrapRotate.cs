/*
 * Spins the object about its Y axis by a random 2 to 6 degrees each frame.
 */
using UnityEngine;

public class s_ScrapRotate : MonoBehaviour
{
    private float rotateSpeed;

    private void Start()
    {
        rotateSpeed = Random.Range(2.0f, 6.0f);
    }

    private void Update()
    {
        transform.Rotate(0, rotateSpeed, 0);
    }
}
