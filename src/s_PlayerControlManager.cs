/*
 * Turns TouchKit gestures into static events with no arguments, which other scripts subscribe to.
 * Awake stores this component in the static instance and registers a fresh set of recognizers.
 * While enabled, a game state change rebuilds that set for playing or preparing states and clears
 * it for any other state. Each recognizer's recognized and complete callbacks raise the matching
 * start and end events.
 */
using UnityEngine;

public class s_PlayerControlManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so if several of these components exist, the one whose Awake ran last is kept.
	/// </summary>
	public static s_PlayerControlManager instance;

	private enum ContinuousControlState{
		LongPress,
		Pinch,
		Drag,
		Pan
	}
	
	// instances for all our different recognizers
	public TKTapRecognizer tapRecognizer;
	public TKLongPressRecognizer longPressRecognizer;
	public TKPinchRecognizer pinchRecognizer;
	public TKTouchPadRecognizer dragRecognizer;
	public TKPanRecognizer panRecognizer;
	public TKRotationRecognizer rotationRecognizer;

	/// <summary>
	/// Handlers take no arguments, so the recognizer passed to each callback never reaches
	/// subscribers.
	/// </summary>
	public delegate void ControlAction ();

	/// <summary>
	/// Static, so listeners attach to the class itself and stay attached when recognizers are
	/// rebuilt. Each event is raised only when it has at least one handler.
	/// </summary>
	public static event ControlAction TapEvent;
	public static event ControlAction LongPressStartEvent;
	public static event ControlAction LongPressEndEvent;
	public static event ControlAction PinchStartEvent;
	public static event ControlAction PinchEndEvent;
	public static event ControlAction DragControlStartEvent;
	public static event ControlAction DragControlEndEvent;
	public static event ControlAction PanControlStartEvent;
	public static event ControlAction PanControlEndEvent;
	public static event ControlAction RotationStartEvent;
	public static event ControlAction RotationEndEvent;

	[Header ("LongPress settings")]	
	public float longPressAllowedMovementCm = 100.0f;

	[Header ("Pan settings")]	
	public int panMinimumTouches = 2;

	[Header ("Rotation settings")]	
	private float minimumRotationToRecognize = 3.0f;

	/// <summary>
	/// Unsubscribing in OnDisable keeps a disabled component from reacting to state changes.
	/// </summary>
	void OnEnable(){
		s_GameController.OnStateChange += GameStateChanged;
	}

	void OnDisable(){
		s_GameController.OnStateChange -= GameStateChanged;
	}

	void Awake(){
		instance = this;
		CreateRecognizers();
	}

	void GameStateChanged(GameState newState){
		// Removing first keeps recognizers from piling up, since CreateRecognizers adds a new set
		// of six on every call.
		if (newState == GameState.PlayingLevel || newState == GameState.PreparingGame){
			RemoveAllRecognizers();
			CreateRecognizers();
		} else {
			RemoveAllRecognizers();
		}
	}

	public void CreateRecognizers(){
		// store the design time resolution for convenience
		Vector2 dtsp = TouchKit.instance.designTimeResolution;
		// In design-time units. With a resolution of 1024 by 768, the rect spans 0 to 1024 and 0
		// to 768. Drag and pan both use it.
		TKRect normalizedScreenBoundary = new TKRect( 0, 0, dtsp.x, dtsp.y );

		// create all of our recognizers
		tapRecognizer = new TKTapRecognizer();
		longPressRecognizer = new TKLongPressRecognizer();
		pinchRecognizer = new TKPinchRecognizer();
		dragRecognizer = new TKTouchPadRecognizer( normalizedScreenBoundary );
		panRecognizer = new TKPanRecognizer( 0.5f );
		rotationRecognizer = new TKRotationRecognizer();

		// regsiter for events
		tapRecognizer.gestureRecognizedEvent += obj =>
		{
			if (TapEvent != null){
				TapEvent();
			}
		};

		longPressRecognizer.gestureRecognizedEvent += obj =>
		{
			if (LongPressStartEvent != null){
				LongPressStartEvent();
			}
		};

		longPressRecognizer.gestureCompleteEvent += obj =>
		{
			if (LongPressEndEvent != null){
				LongPressEndEvent();
			}
		};

		pinchRecognizer.gestureRecognizedEvent += obj =>
		{
			if (PinchStartEvent != null){
				PinchStartEvent();
			}
		};
		
		pinchRecognizer.gestureCompleteEvent += obj =>
		{
			if (PinchEndEvent != null){
				PinchEndEvent();
			}
		};

		dragRecognizer.gestureRecognizedEvent += obj =>
		{
			if (DragControlStartEvent != null){
				DragControlStartEvent();
			}
		};

		// A failed drag only logs, so DragControlEndEvent does not fire for it.
		dragRecognizer.gestureFailedEvent += obj =>
		{
			print( "The gesture failed!" );
		};

		dragRecognizer.gestureCompleteEvent += obj =>
		{
			if (DragControlEndEvent != null){
				DragControlEndEvent();
			}
		};

		// The inspector value is read when the recognizers are created, so a change takes effect
		// on the next rebuild.
		panRecognizer.minimumNumberOfTouches = panMinimumTouches;
		panRecognizer.boundaryFrame = normalizedScreenBoundary;
		panRecognizer.gestureRecognizedEvent += obj =>
		{
			if (PanControlStartEvent != null){
				PanControlStartEvent();
			}
		};

		panRecognizer.gestureCompleteEvent += obj =>
		{
			if (PanControlEndEvent != null){
				PanControlEndEvent();
			}
		};

		rotationRecognizer.minimumRotationToRecognize = minimumRotationToRecognize;
		rotationRecognizer.gestureRecognizedEvent += obj =>
		{
			if (RotationStartEvent != null){
				RotationStartEvent();
			}
		};

		rotationRecognizer.gestureCompleteEvent += obj =>
		{
			if (RotationEndEvent != null){
				RotationEndEvent();
			}
		};

		// add them all to touchkit
		TouchKit.addGestureRecognizer( tapRecognizer );
		TouchKit.addGestureRecognizer( longPressRecognizer );
		TouchKit.addGestureRecognizer( pinchRecognizer );
		TouchKit.addGestureRecognizer( dragRecognizer );
		TouchKit.addGestureRecognizer( panRecognizer );
		TouchKit.addGestureRecognizer( rotationRecognizer );
	}

	public void RemoveAllRecognizers(){
		// Clears every recognizer registered with TouchKit, and the fields still reference the
		// removed instances.
		TouchKit.removeAllGestureRecognizers();
	}

	void DestroyTouchKit(){
		GameObject touchKit = GameObject.FindGameObjectWithTag("TouchKit");
		Destroy(touchKit);
	}

	/// <summary>
	/// Removes a single recognizer, such as panRecognizer, and the others stay active.
	/// </summary>
	public void RemoveRecognizer(TKAbstractGestureRecognizer recognizer){
		TouchKit.removeGestureRecognizer(recognizer);
	}
}
