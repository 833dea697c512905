/*
 * The first time anything enters this object's 2D trigger, sends the reached-second-planet
 * tutorial event once and deactivates the object.
 */
using UnityEngine;

public class s_DidLandOnPlanet : MonoBehaviour
{
    private s_AnalyticsManager analyticManager;

    private bool eventSent;
    // Start is called before the first frame update
    void Start()
    {
        analyticManager = s_AnalyticsManager.analyticsManager;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (!eventSent)
        {
            eventSent = true;
            analyticManager.TutorialEvent(TutorialAnalyticEvent.ReachedSecondPlanet);
            transform.gameObject.SetActive(false);
        }
    }
}
