using UnityEngine;

public class s_EventObjectController : MonoBehaviour {


    public GameEventType gameEventType;

    /// <summary>
    /// Routes a switch event to the component named by gameEventType; other types do nothing.
    /// </summary>
    public void TriggerEvent()
    {
        switch (gameEventType)
        {
            case GameEventType.doorEvent:

                // Objects without a door controller ignore the event.
                if (transform.GetComponent<s_DoorController>())
                {
                    transform.GetComponent<s_DoorController>().SwitchPressed();
                }

                break;

            default:
                break;
        }
    }
}
