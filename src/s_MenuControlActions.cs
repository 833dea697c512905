/*
 * Routes touch gestures on the menu screen to menu behaviour. While enabled, it subscribes to the
 * gesture events of s_PlayerControlManager and to game state changes, and each handler reads the
 * matching recognizer from the manager's singleton. Taps that land off the UI go to
 * s_LevelSelection, which looks for a planet. Pans that start off the UI drive the assigned
 * s_PanCamera, and a pan end asks it to finish. The other gestures only print their recognizer
 * when debugMode is on; Start must have run before any gesture arrives, because the handlers read
 * controlManager, which is set there.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class s_MenuControlActions : MonoBehaviour {

    private s_PlayerControlManager controlManager;
    public GameState currentGameState;
    private s_PlayerAction_Jump jumpScript;
    private s_LevelSelection levelSelectionScript;
    public s_PanCamera panScript;

    /// <summary>
    /// When set, most gesture handlers print their recognizer's ToString to the console, which
    /// shows what the gesture system reported.
    /// </summary>
    public bool debugMode;

    // Use this for initialization
    void OnEnable() {
        // Subscribing here and removing the same handlers in OnDisable keeps the static events
        // from calling this component after it is disabled or destroyed.
        s_GameController.OnStateChange += GameStateChanged;

        s_PlayerControlManager.TapEvent += TapRecognized;

        s_PlayerControlManager.DragControlStartEvent += DragRecognized;
        s_PlayerControlManager.DragControlEndEvent += DragEnded;

        s_PlayerControlManager.PinchStartEvent += PinchRecognized;
        s_PlayerControlManager.PinchEndEvent += PinchEnded;

        s_PlayerControlManager.LongPressStartEvent += LongPressRecognized;
        s_PlayerControlManager.LongPressEndEvent += LongPressEnded;

        s_PlayerControlManager.PanControlStartEvent += PanRecognized;
        s_PlayerControlManager.PanControlEndEvent += PanEnded;

        s_PlayerControlManager.RotationStartEvent += RotationRecognized;
        s_PlayerControlManager.RotationEndEvent += RotationEnded;
    }

    void OnDisable() {
        s_GameController.OnStateChange -= GameStateChanged;

        s_PlayerControlManager.TapEvent -= TapRecognized;

        s_PlayerControlManager.DragControlStartEvent -= DragRecognized;
        s_PlayerControlManager.DragControlEndEvent -= DragEnded;

        s_PlayerControlManager.PinchStartEvent -= PinchRecognized;
        s_PlayerControlManager.PinchEndEvent -= PinchEnded;

        s_PlayerControlManager.LongPressStartEvent -= LongPressRecognized;
        s_PlayerControlManager.LongPressEndEvent -= LongPressEnded;

        s_PlayerControlManager.PanControlStartEvent -= PanRecognized;
        s_PlayerControlManager.PanControlEndEvent -= PanEnded;

        s_PlayerControlManager.RotationStartEvent -= RotationRecognized;
        s_PlayerControlManager.RotationEndEvent -= RotationEnded;
    }

    void Start() {
        controlManager = s_PlayerControlManager.instance;
        // s_LevelSelection has to sit on the same GameObject, because TapRecognized calls into the
        // reference found here.
        levelSelectionScript = GetComponent<s_LevelSelection>();
    }

    void TapRecognized() {
        var recognizer = controlManager.tapRecognizer;
        var touchLoc = recognizer.touchLocation();

        if (debugMode) {
            print(recognizer.ToString());
        }

        // A tap over any UI element is left to the UI; only taps on open screen are checked for a
        // planet.
        if (!CheckAreaForUI(touchLoc)) {
            levelSelectionScript.CheckTapAreaForPlanet(touchLoc);
        }
    }

    void DragRecognized() {
        var recognizer = controlManager.dragRecognizer;
        var touchLoc = recognizer.touchLocation();

        if (debugMode) {
            print(recognizer.ToString());
        }


    }

    void DragEnded() {
        var recognizer = controlManager.dragRecognizer;
        var touchLoc = recognizer.touchLocation();

        if (debugMode) {
            print(recognizer.ToString());
        }
    }

    void PinchRecognized() {
        var recognizer = controlManager.pinchRecognizer;
        var touchLoc = recognizer.touchLocation();

        if (debugMode) {
            print(recognizer.ToString());
        }
    }

    void PinchEnded() {
        var recognizer = controlManager.pinchRecognizer;
        var touchLoc = recognizer.touchLocation();

        if (debugMode) {
            print(recognizer.ToString());
        }
    }

    void LongPressRecognized() {
        var recognizer = controlManager.longPressRecognizer;
        var touchLoc = recognizer.touchLocation();

        if (debugMode) {
            print(recognizer.ToString());
        }
    }

    void LongPressEnded() {
        var recognizer = controlManager.longPressRecognizer;
        var touchLoc = recognizer.touchLocation();

        if (debugMode) {
            print(recognizer.ToString());
        }
    }

    void PanRecognized() {
        var recognizer = controlManager.panRecognizer;
        var touchLoc = recognizer.touchLocation();

        if (debugMode) {
            print(recognizer.ToString());
        }

        // panScript is an Inspector field and may be unset. The UI test uses the location the
        // recognizer reports when the pan starts. Running camera coroutines are stopped first so
        // they do not move the camera while the pan drives it.
        if (panScript != null && !CheckAreaForUI(touchLoc)) {
            panScript.StopAllCameraCoroutines();
            panScript.PanCameraMenu(recognizer);
        }
    }

    void PanEnded() {
        var recognizer = controlManager.panRecognizer;
        var touchLoc = recognizer.touchLocation();

        if (debugMode) {
            print(recognizer.ToString());
        }

        // Ending the pan is not gated on the UI test, so with a pan script assigned the pan is
        // closed out wherever the finger lifts.
        if (panScript != null) {
            panScript.PanEnded();
        }
        else {
            Debug.LogWarning("Trying to end Pan but the pan script has not been assigned!");
        }
    }

    void RotationRecognized() {
        var recognizer = controlManager.rotationRecognizer;
    }

    void RotationEnded() {

    }

    void GameStateChanged (GameState newState) {
        currentGameState = newState;
    }

    /// <summary>
    /// Returns true when an EventSystem raycast at the screen point hits at least one UI target.
    /// For example, a point over a button yields one or more results and true, and a point over
    /// empty space yields an empty list and false. EventSystem.current must exist in the scene.
    /// </summary>
    bool CheckAreaForUI(Vector2 screenPoint) {

        PointerEventData uiPointerData = new PointerEventData(EventSystem.current);
        uiPointerData.position = screenPoint;

        List<RaycastResult> uiTarget = new List<RaycastResult>();

        EventSystem.current.RaycastAll(uiPointerData, uiTarget);

        if (uiTarget.Count > 0) {
            return true;
        }

        return false;

    }
}
