using UnityEngine;

/// <summary>
/// Runs in the editor too, so the door line can be previewed while building levels.
/// </summary>
[ExecuteInEditMode]
public class s_DoorLineRenderer : MonoBehaviour
{
    public s_DoorController doorControllerScript;

    public bool turnDoorModelsAutomatically = true;

    public bool showLine;
    public Transform lineRendererPoint1;
    public Transform lineRendererPoint2;

    public Transform doorModel1;
    public Transform doorModel2;
    public LineRenderer lr;

    public Vector3 lineRendererMiddlePoint;

    void Start()
    {
        lr = GetComponent<LineRenderer>();
    }

    public void ShowLineRenderer(bool value)
    {
        showLine = value;

        if (showLine == true)
        {
            lr.enabled = true;
            // Endpoints are read only when the line is shown; moving the points afterwards does
            // not update it.
            lr.SetPosition(0, lineRendererPoint1.position);
            lr.SetPosition(1, lineRendererPoint2.position);
        }
        else if (showLine == false)
        {
            lr.enabled = false;
        }
    }

    public Vector3[] GetLineRendererPositions()
    {
        Vector3[] lineRendererPositions = new Vector3[lr.positionCount];
        lr.GetPositions(lineRendererPositions);
        return lineRendererPositions; 
    }
 
    /// <summary>
    /// Returns the serialized field as set in the inspector, not a value computed from the line.
    /// </summary>
    public Vector3 GetLineRendererMiddlePoint()
    {
        return lineRendererMiddlePoint;
      
    }
}
