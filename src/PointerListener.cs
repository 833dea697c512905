using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Elements emitting pointer events on the canvas need to implement some interfaces such as:
/// IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler and
/// maybe IDragHandler.
/// </summary>
[System.Serializable]
public class PointerListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	/// <summary>
	/// Used when listener is set up outside of the Editor. Main camera is needed.
	/// </summary>
	public GameObject mainCamera;

	/// <summary>
	/// The camera zoom script that we listen on.
	/// </summary>
	private s_PinchZoom zoomScript;

	/// <summary>
	/// Turns itself off unless the main camera has s_PinchZoom, so Update never runs without
	/// zoomScript.
	/// </summary>
	void Start()
	{
		// Try to find main camera.
		if (Camera.main != null)
		{
			mainCamera = Camera.main.gameObject;
			zoomScript = mainCamera.GetComponent<s_PinchZoom>();

			// Make sure that the camera has s_PinchZoom script.
			if (zoomScript == null)
			{
				this.enabled = false;
			}
		}
		else
		{
			this.enabled = false;
		}
	}

	/// <summary>
	/// Did user press the area that has this script.
	/// </summary>
	private bool _pressed;

	/// <summary>
	/// Called when user presses down on touch or mouse.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnPointerDown(PointerEventData eventData)
	{
		_pressed = true;
	}

	/// <summary>
	/// Called when user releases touch or mouse.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnPointerUp(PointerEventData eventData)
	{
		_pressed = false;
	}

	/// <summary>
	/// Whenever the area is not held, a full zoom springs back, so the full view lasts only while
	/// the press is held.
	/// </summary>
	void Update()
	{
		// If user is not pressing, do nothing.
		if (!_pressed)
		{
			if (zoomScript.zoomedToFull)
			{
				zoomScript.ResetZoom();
			}
			return;
		}
	}
}
