/*
 * Raises a static event when a 2D collider enters this object's trigger, passing this object's
 * parent transform and the collider, if any listener is attached.
 */
using UnityEngine;

public class s_ChildTrigger : MonoBehaviour
{
    public delegate void ChildTriggerEvent(Transform parent, Collider2D col);
    public static event ChildTriggerEvent ChildTriggered;

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (ChildTriggered != null)
        {
            ChildTriggered.Invoke(gameObject.transform.parent, col);
        }
    }
}
