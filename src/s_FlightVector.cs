/*
 * Exposes an object reference and a layer mask to the Inspector, with empty Start and Update.
 */
using UnityEngine;

//IGNORE, BROKEN
public class s_FlightVector : MonoBehaviour
{

    public GameObject obj;

    public LayerMask gravityLayer;

    void Start()
    {
    }

    void Update()
    {
    }
}
