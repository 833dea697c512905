/*
 * Each frame, turns this object so its forward axis faces target.
 */
using UnityEngine;

public class LookAtTarget : MonoBehaviour
{
    #region Values
    public Transform target;
    #endregion

    void Start()
    {
        
    }

    void Update()
    {
        transform.LookAt(target);
    }
}
