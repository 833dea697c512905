/*
 * Opens and closes a door that is drawn by a line renderer. A closed door shows the line and gets
 * a two-point edge collider matching it, while an open door hides both. Switch presses toggle the
 * state, and the checkpoint manager's static events stage, commit and restore it.
 */
using UnityEngine;

public class s_DoorController : MonoBehaviour, ISwitchable {

    public bool isDoorOpen;

    public s_DoorLineRenderer doorLRScript;
    public EdgeCollider2D edgeCollider;

    bool nextSavedState;
    bool savedState;

    void Start()
    {
        doorLRScript = GetComponent<s_DoorLineRenderer>();
        edgeCollider = GetComponent<EdgeCollider2D>();

        SetDoorOpenState(isDoorOpen);
    }

    /// <summary>
    /// Removing the handlers first stops a repeated OnEnable from subscribing them twice, and
    /// removing an absent handler does nothing.
    /// </summary>
    void OnEnable()
    {
        s_CheckpointManager.OnSetCheckpoint -= SetCheckpoint;
        s_CheckpointManager.OnSaveCheckpoint -= SaveCheckpoint;
        s_CheckpointManager.OnLoadCheckpoint -= LoadCheckpoint;

        s_CheckpointManager.OnSetCheckpoint += SetCheckpoint;
        s_CheckpointManager.OnSaveCheckpoint += SaveCheckpoint;
        s_CheckpointManager.OnLoadCheckpoint += LoadCheckpoint;
    }

    void OnDisable()
    {
        s_CheckpointManager.OnSetCheckpoint -= SetCheckpoint;
        s_CheckpointManager.OnSaveCheckpoint -= SaveCheckpoint;
        s_CheckpointManager.OnLoadCheckpoint -= LoadCheckpoint;
    }


    /// <summary>
    /// This only stages the state. SaveCheckpoint commits it, and LoadCheckpoint restores only the
    /// committed value.
    /// </summary>
    public void SetCheckpoint()
    {
        nextSavedState = isDoorOpen;
    }

    public void SaveCheckpoint()
    {
        savedState = nextSavedState;
    }

    public void LoadCheckpoint()
    {
        if(savedState != isDoorOpen)
        {
            SetDoorOpenState(savedState);
        }
    }


    public void SwitchPressed()
    {
        SetDoorOpenState(!isDoorOpen);
    }

    public void SetDoorOpenState(bool value)
    {
        isDoorOpen = value;

        if (value == true)
        {
            doorLRScript.ShowLineRenderer(false);
            DisableEdgeCollider();
        }
        else
        {
            doorLRScript.ShowLineRenderer(true);
            SetEdgeColliderPositions();
        }
    }

    public void SetEdgeColliderPositions()
    {
        edgeCollider.enabled = true;

        Vector3[] LRPositions = doorLRScript.GetLineRendererPositions();
        Vector2[] transformedPositions = new Vector2[LRPositions.Length];

        for(int i = 0; i < LRPositions.Length; i++)
        {
            // EdgeCollider2D points are in local space, so each line point is treated as a world
            // position, its z is dropped, and it is converted into this transform's space.
            transformedPositions[i] = transform.InverseTransformPoint((Vector2)LRPositions[i]);
        }

        // Only the first two points are used, so the line must supply at least two positions.
        edgeCollider.points = new Vector2[] { transformedPositions[0], transformedPositions[1] };
    }

    public void DisableEdgeCollider()
    {
        edgeCollider.enabled = false;
    }
}
