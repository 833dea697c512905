/*
 * Defines a component whose Start and Update are empty, so it adds no behavior.
 */
using UnityEngine;

public class s_PlanetBreaking : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
