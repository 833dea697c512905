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

                // Every switchable object takes the press (a door, a laser wall, a rocket); others ignore it.
                if (transform.GetComponent<ISwitchable>() != null)
                {
                    transform.GetComponent<ISwitchable>().SwitchPressed();
                }

                break;

            default:
                break;
        }
    }
}
