/*
 * Turns gestures during a level into player and camera actions. It subscribes to
 * s_PlayerControlManager gesture events and mirrors game state, player state and the power-up
 * toggle into fields that gate each handler. A drag on the grounded player charges a jump, and the
 * drag's end fires it. A tap while in space or flying uses the equipped power-up with the touch
 * position. Pinch, pan and rotation move the camera, and taps, pinches, pans and rotations first
 * cancel any jump being charged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class s_PlayerActions : MonoBehaviour {

    private s_PlayerControlManager controlManager;
    public GameState currentGameState;
    public PlayerState currentPlayerState;
    /// <summary>
    /// Updated by s_GameUIController through OnTogglePowerUps; starts as true, so power-ups are
    /// allowed until told otherwise.
    /// </summary>
    private bool allowPowerUps = true;
    private s_PlayerAction_Jump jumpScript;
    private s_StartCameraZoom cameraStartZoomScript;
    private s_PanCamera panScript;
    private s_PinchZoom pinchScript;
    private s_RotateCamera rotationScript;
    public s_PlayerAction_PowerUps pupScript;

    public bool debugMode;

    // Use this for initialization
    void OnEnable() {
        s_GameController.OnStateChange += GameStateChanged;
        s_PlayerState.PlayerStateChanged += UpdatePlayerState;
        s_GameUIController.OnTogglePowerUps += AllowPowerUpUsage;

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

    void OnDisable () {
        s_GameController.OnStateChange -= GameStateChanged;
        s_PlayerState.PlayerStateChanged -= UpdatePlayerState;
        s_GameUIController.OnTogglePowerUps -= AllowPowerUpUsage;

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

    void AllowPowerUpUsage(bool allow) {
        allowPowerUps = allow;
    }

    void Start () {
        controlManager = s_PlayerControlManager.instance;
        jumpScript = GetComponent<s_PlayerAction_Jump>();

        // The camera helpers are looked up on Camera.main; the pan and rotation handlers tolerate
        // a missing component.
        cameraStartZoomScript = Camera.main.GetComponent<s_StartCameraZoom>();
        panScript = Camera.main.GetComponent<s_PanCamera>();
        pinchScript = Camera.main.GetComponent<s_PinchZoom>();
        rotationScript = Camera.main.GetComponent<s_RotateCamera>();
    }

    void TapRecognized () {
        var recognizer = controlManager.tapRecognizer;
        var touchLoc = recognizer.touchLocation();

        if (debugMode) {
            print(recognizer.ToString());
        }

        // Any tap ends a charge in progress, even one that then goes on to trigger a power-up.
        if (jumpScript.gatheringJumpPower){
            jumpScript.CancelJump();
        }

        if (!CheckAreaForUI(touchLoc)) { 
            if (currentPlayerState == PlayerState.InSpace || currentPlayerState == PlayerState.Flying) {
                // A zero timeScale, as when the game is paused, blocks use, and jumpCount of at
                // least 1 keeps power-ups unavailable until the first jump of the level.
                if (Time.timeScale != 0 && jumpScript.jumpCount >= 1 && allowPowerUps) {
                    // The tap's screen position is passed as the direction argument.
                    pupScript.ActivateChosenPowerUp(touchLoc);
                }
            }
        }

    }

    void DragRecognized() {
        var recognizer = controlManager.dragRecognizer;
        var touchLoc = recognizer.touchLocation();

        if (debugMode) {
            print(recognizer.ToString());
        }

        // Charging needs the level to be playing and the player grounded; a drag that starts over
        // UI does not charge.
        if (!CheckAreaForUI(touchLoc)) {
            if (currentGameState == GameState.PlayingLevel && currentPlayerState == PlayerState.Grounded) {
                jumpScript.GatherPower(touchLoc);
            }
        }

        // if this is the first jump after level start, stop the start zoom
        if (s_GameController.gameControllerSingleton.CurrentGameState() == GameState.PreparingGame) {
            // This check reads the game controller directly rather than currentGameState, and it
            // runs even for drags over UI.
            cameraStartZoomScript.StopStartZoom();
        }

    }

    void DragEnded() {
        var recognizer = controlManager.dragRecognizer;
        var touchLoc = recognizer.touchLocation();

        if (debugMode) {
            print(recognizer.ToString());
        }

        // There is no UI test on release, so a charge begun off the UI fires wherever the finger
        // lifts.
        if (currentGameState == GameState.PlayingLevel && currentPlayerState == PlayerState.Grounded) {
            jumpScript.Jump();
        }
    }

    void PinchRecognized() {
        var recognizer = controlManager.pinchRecognizer;
        var touchLoc = recognizer.touchLocation();

        if (debugMode) {
            print(recognizer.ToString());
        }

        // Canceling sets canceledJump in the jump script, so later updates of the same drag do not
        // resume charging.
        if (jumpScript.gatheringJumpPower) {
            jumpScript.CancelJump();
        }

        if (currentGameState == GameState.PlayingLevel) {
            // Zooming is applied only while a level is being played.
            pinchScript.ZoomCamera(recognizer.deltaScale);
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

        if (jumpScript.gatheringJumpPower) {
            jumpScript.CancelJump();
        }

        // Panning moves the camera only during play and only when the camera carries s_PanCamera.
        if (currentGameState == GameState.PlayingLevel && panScript != null) {
            panScript.PanCamera(recognizer);
        }
    }

    void PanEnded() {
        var recognizer = controlManager.panRecognizer;
        var touchLoc = recognizer.touchLocation();

        if (debugMode) {
            print(recognizer.ToString());
        }

        if (currentGameState == GameState.PlayingLevel && panScript != null) {
            panScript.PanEnded();
        }
    }

    void RotationRecognized() {
        var recognizer = controlManager.rotationRecognizer;

        if (jumpScript.gatheringJumpPower) {
            jumpScript.CancelJump();
        }

        if ( currentGameState == GameState.PlayingLevel && rotationScript != null) {
            // The rotation delta from the recognizer is passed straight to the camera rotation.
            rotationScript.RotateCamera(recognizer.deltaRotation);
        }
    }

    void RotationEnded() {

    }

    void GameStateChanged (GameState newState) {
        currentGameState = newState;
    }

    void UpdatePlayerState(PlayerState newState) {
        currentPlayerState = newState;
    }

    /// <summary>
    /// The same UI hit test as in the menu controls: true when an EventSystem raycast at the screen
    /// point returns any result.
    /// </summary>
    bool CheckAreaForUI(Vector2 screenPoint) {

        PointerEventData uiPointerData = new PointerEventData(EventSystem.current);
        uiPointerData.position = screenPoint;

        List<RaycastResult> uiTarget = new List<RaycastResult>();
        
        EventSystem.current.RaycastAll(uiPointerData, uiTarget);

        if (uiTarget.Count > 0)
        {
            return true;
        }

        return false;
       
    }
}
