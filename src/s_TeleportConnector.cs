using UnityEngine;

/// <summary>
/// Draws a line between the two linked portals once, at start; moving portals are not followed.
/// </summary>
public class s_TeleportConnector : MonoBehaviour
{
    public LineRenderer lr;

    public Transform portalOne;
    public Transform portalTwo;

    // Start is called before the first frame update
    void Start()
    {
        lr.SetPosition(0, portalOne.position);
        lr.SetPosition(1, portalTwo.position);
    }
}
