using UnityEngine;

/// <summary>
/// Zooms the main camera through its orthographic size: pinching within minZoom..maxZoom, a
/// zoom-out that grows with the jump power while a jump is charged, and a full view of the level
/// while the zoom button is held (PointerListener springs it back on release).
/// </summary>
public class s_PinchZoom : MonoBehaviour
{
    [Header("Pinch")]
    public float minZoom = 3f;
    public float maxZoom = 15f;
    [Tooltip("Size change per unit of the pinch's deltaScale; spreading the fingers zooms in.")]
    public float zoomSpeed = 5f;

    [Header("Jump")]
    [Tooltip("Size added at full jump power.")]
    public float jumpZoomAmount = 3f;

    [Header("Full view")]
    public float fullZoomSize = 30f;
    public bool zoomedToFull;

    private Camera cam;
    private bool jumpZooming;
    private float sizeBeforeJump;
    private float sizeBeforeFull;

    void Awake()
    {
        cam = GetComponent<Camera>();
    }

    public void ZoomCamera(float deltaScale)
    {
        cam.orthographicSize = Mathf.Clamp(cam.orthographicSize - deltaScale * zoomSpeed, minZoom, maxZoom);
    }

    /// <summary>
    /// amount runs from 0 to 1 with the jump power. The size before the charge is kept until
    /// ResetJumpZoomCamera puts it back.
    /// </summary>
    public void JumpZoom(float amount)
    {
        if (!jumpZooming)
        {
            jumpZooming = true;
            sizeBeforeJump = cam.orthographicSize;
        }
        cam.orthographicSize = sizeBeforeJump + amount * jumpZoomAmount;
    }

    public void ResetJumpZoomCamera()
    {
        if (jumpZooming)
        {
            jumpZooming = false;
            cam.orthographicSize = sizeBeforeJump;
        }
    }

    /// <summary>
    /// For the zoom button's press (wired in the scene); no script calls it.
    /// </summary>
    public void ZoomToFull()
    {
        if (!zoomedToFull)
        {
            zoomedToFull = true;
            sizeBeforeFull = cam.orthographicSize;
            cam.orthographicSize = fullZoomSize;
        }
    }

    public void ResetZoom()
    {
        zoomedToFull = false;
        cam.orthographicSize = sizeBeforeFull;
    }
}
