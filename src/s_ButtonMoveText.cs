/*
 * Gives a button a pressed look by shifting its text while held, driven by EventTrigger entries
 * added in Start. A press nudges the text by PressAmountX and PressAmountY, and leaving or
 * clicking snaps it back to the local position saved in Start. Re-entering while still held nudges
 * it again. isPressed spans the whole hold, while isDown covers only the time the text is
 * displaced.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class s_ButtonMoveText : MonoBehaviour
{
	/// <summary>
	/// Button text that is moved.
	/// </summary>
	public GameObject text;
	private bool isDown = false;
	private bool isPressed = false;
	private Vector3 textPosition;
	public Vector3 startPosition;
	private RectTransform rect;
	public float PressAmountX = 3;
	public float PressAmountY = -5;

	void Start()
	{
		// Needs an EventTrigger on the same GameObject; without one, trigger is null and the
		// triggers.Add calls below throw.
		EventTrigger trigger = GetComponent<EventTrigger>();
		EventTrigger.Entry entryDown = new EventTrigger.Entry();
		EventTrigger.Entry entryUp = new EventTrigger.Entry();
		EventTrigger.Entry entryExit = new EventTrigger.Entry();
		EventTrigger.Entry entryDown2 = new EventTrigger.Entry();
		EventTrigger.Entry entryUp2 = new EventTrigger.Entry();

		rect = text.GetComponent<RectTransform>();
		startPosition = rect.localPosition;

		entryDown.eventID = EventTriggerType.PointerDown;
		entryDown.callback.AddListener((data) => { PointerDown(); });
		// Entry names don't match their events, so go by eventID: exit and click both restore the
		// text, enter re-presses, and pointer up only ends the hold.
		entryUp.eventID = EventTriggerType.PointerExit;
		entryUp.callback.AddListener((data) => { PointerUp(); });
		entryExit.eventID = EventTriggerType.PointerClick;
		entryExit.callback.AddListener((data) => { PointerUp(); });
		entryDown2.eventID = EventTriggerType.PointerEnter;
		entryDown2.callback.AddListener((data) => { PointerReDown(); });
		entryUp2.eventID = EventTriggerType.PointerUp;
		entryUp2.callback.AddListener((data) => { PointerRelease(); });

		trigger.triggers.Add(entryDown);
		trigger.triggers.Add(entryUp);
		trigger.triggers.Add(entryExit);
		trigger.triggers.Add(entryDown2);
		trigger.triggers.Add(entryUp2);
	}

	/// <summary>
	/// Move text when the first pointer down happens.
	/// </summary>
	public void PointerDown()
	{
		if (!isPressed)
		{
			// Offsets the world position; with the defaults, the text moves 3 right and 5 down
			// from wherever it currently is.
			text.transform.position = text.transform.position + new Vector3(PressAmountX, PressAmountY, 0);
			isDown = true;
			isPressed = true;
		}
	}

	/// <summary>
	/// Continue moving text in order to create down button effect.
	/// </summary>
	public void PointerReDown()
	{
		if (isPressed)
		{
			text.transform.position = text.transform.position + new Vector3(PressAmountX, PressAmountY, 0);
			isDown = true;
		}
	}

	/// <summary>
	/// Stop move down on pointer up.
	/// </summary>
	public void PointerUp()
	{
		if (isDown)
		{
			// Restores the exact saved local position rather than subtracting the offset, so
			// several re-downs in one hold still end at the start.
			rect.localPosition = startPosition;
		}
		isDown = false;
	}

	/// <summary>
	/// Called when pointer is released.
	/// </summary>
	public void PointerRelease()
	{
		isPressed = false;
	}
}
