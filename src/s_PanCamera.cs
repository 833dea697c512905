/*
 * Moves a 2D camera from pan gestures so the world point under the finger follows the finger.
 * PanCamera stays inside bounds read in Start from a BoxCollider2D tagged CameraBoundaries and
 * pauses s_CameraFollow, and PanEnded can restart following after a two-second wait. The menu
 * methods use their own limits, scale the move with drag length and raise PanCameraMoved.
 * GoToPlayerInLevelMenu glides the menu camera toward the player each frame until it is near in x,
 * and PanEnded and StopAllCameraCoroutines both stop every running coroutine, including that
 * glide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class s_PanCamera : MonoBehaviour {

    public delegate void PanCameraEvent();
    /// <summary>
    /// Raised by the menu pan and the menu snap to the player, not by PanCamera.
    /// </summary>
    public static event PanCameraEvent PanCameraMoved;

    public bool limitPan = true;
    /// <summary>
    /// Wide defaults used when no CameraBoundaries object is found.
    /// </summary>
    private float panLimitMinX = -1000;
    private float panLimitMaxX = 1000;
    private float panLimitMinY = -1000;
    private float panLimitMaxY = 1000;

    [Header("Menu camera only")]
    public float menuPanLimitMinX;
    public float menuPanLimitMaxX = 100f;
    public float menuPanLimitMinY = -1.5f;
    public float menuPanLimitMaxY = 1.5f;
    public float menuCameraSlerpSpeed = 0.25f;

    [Header("General settings")]
    public float sensitivity;

    public Transform player;

    private Camera mainCamera;

    private BoxCollider2D cameraBoundaries;

    public bool startFollowAfterPan;
    public s_CameraFollow cameraFollowScript;

    // Use this for initialization
    void Start() {

        mainCamera = Camera.main;

        player = GameObject.FindGameObjectWithTag("Player").transform;

        if(GameObject.FindGameObjectWithTag("CameraBoundaries") != null) {

            //Set limits
            cameraBoundaries = GameObject.FindGameObjectWithTag("CameraBoundaries").GetComponent<BoxCollider2D>();

            // Bounds are the collider's transform position plus or minus half its size; e.g. x 10
            // and size 40 give -10 to 30.
            panLimitMinX = cameraBoundaries.transform.position.x - (cameraBoundaries.size.x / 2);
            panLimitMaxX = cameraBoundaries.transform.position.x + (cameraBoundaries.size.x / 2);

            panLimitMinY = cameraBoundaries.transform.position.y - (cameraBoundaries.size.y / 2);
            panLimitMaxY = cameraBoundaries.transform.position.y + (cameraBoundaries.size.y / 2);

        } else {
            print("Couldn't find cameraboundaries");
        }

    }

    public void PanCamera(TKPanRecognizer recognizer) {

        Vector2 delta = recognizer.deltaTranslation;
        Vector2 currentMousePosition = recognizer.touchLocation();

        Vector2 previousMousePos = (currentMousePosition - delta);

        // The z passed is minus the camera's z, so for a camera at z = -10 both touch points are
        // projected 10 units in front of it.
        Vector2 convertedCurrentMouse = (Vector2)mainCamera.ScreenToWorldPoint(new Vector3(currentMousePosition.x, currentMousePosition.y, -transform.position.z));
        Vector2 convertedPreviousMouse = (Vector2)mainCamera.ScreenToWorldPoint(new Vector3(previousMousePos.x, previousMousePos.y, -transform.position.z));

        Vector2 subtractedMouse = convertedCurrentMouse - convertedPreviousMouse;

        // Moving opposite to the finger's world-space motion keeps the dragged point under the
        // finger.
        float newPosX = transform.position.x + (-subtractedMouse.x);
        float newPosY = transform.position.y + (-subtractedMouse.y);
        float newPosZ = transform.position.z;

        Vector3 newposition;

        if (limitPan) {
            newposition = new Vector3(
            Mathf.Clamp(newPosX, panLimitMinX, panLimitMaxX),
            Mathf.Clamp(newPosY, panLimitMinY, panLimitMaxY),
            newPosZ);
        } else {
            newposition = new Vector3(newPosX, newPosY, newPosZ);
        }

        // Lerp with 0.8 covers 80% of the gap on each call, e.g. a 5-unit target offset moves 4
        // units.
        transform.localPosition = Vector3.Lerp(transform.localPosition, newposition, 0.8f);

        // Manual panning stops follow mode; PanEnded may restart it.
        if (cameraFollowScript != null) {
            cameraFollowScript.StopFollowing();
        }

    }

    public void PanCameraMenu(TKPanRecognizer recognizer) {

        Vector2 delta = recognizer.deltaTranslation;
        Vector2 currentMousePosition = recognizer.touchLocation();

        Vector2 previousMousePos = (currentMousePosition - delta);

        // The start touch lets the move scale with total drag: 300 pixels from the start gives a
        // factor of 3, while under 100 pixels the camera moves less than the finger.
        Vector2 startMousePos = recognizer.startTouchLocation();

        //Used to make the camera pan further when the user drags further
        float amountToMoveScreen = (currentMousePosition - startMousePos).magnitude / 100;


        Vector2 convertedCurrentMouse = (Vector2)mainCamera.ScreenToWorldPoint(new Vector3(currentMousePosition.x, currentMousePosition.y, -transform.position.z));
        Vector2 convertedPreviousMouse = (Vector2)mainCamera.ScreenToWorldPoint(new Vector3(previousMousePos.x, previousMousePos.y, -transform.position.z));

        Vector2 subtractedMouse = convertedCurrentMouse - convertedPreviousMouse;

        float newPosX = transform.position.x + (-subtractedMouse.x * amountToMoveScreen);
        float newPosY = transform.position.y + (-subtractedMouse.y * amountToMoveScreen);
        float newPosZ = transform.position.z;

        // Menu limits always apply here; limitPan is not checked.
        Vector3 newPosition = new Vector3(
            Mathf.Clamp(newPosX, menuPanLimitMinX, menuPanLimitMaxX),
            Mathf.Clamp(newPosY, menuPanLimitMinY, menuPanLimitMaxY),
            newPosZ);

        transform.localPosition = Vector3.Lerp(transform.localPosition, newPosition, 0.8f);

        if (PanCameraMoved != null) {
            PanCameraMoved();
        }
    }

    public void SetMenuCameraToPlayerPosition() {

        Vector3 newPos = new Vector3(player.position.x, player.position.y, transform.position.z);
        // Snaps at once to the player, clamped to the menu limits, keeping the camera's z.
        Vector3 newPosClamped = new Vector3(Mathf.Clamp(newPos.x, menuPanLimitMinX, menuPanLimitMaxX), Mathf.Clamp(newPos.y, menuPanLimitMinY, menuPanLimitMaxY), newPos.z);

        transform.position = newPosClamped;

        //Call the pancameramoved event
        if (PanCameraMoved != null) {
            PanCameraMoved();
        }
    }

    public void SetMenuCameraToPlayerPositionSlerp() {

        // Runs until the x test in the coroutine passes or it is stopped by
        // StopAllCameraCoroutines or PanEnded.
        StartCoroutine(GoToPlayerInLevelMenu());

    }

    public void StopAllCameraCoroutines() {
        StopAllCoroutines();
    }

    IEnumerator GoToPlayerInLevelMenu() {

        // Ends once the x distance to the player's x clamped to the menu limits is within 1 unit;
        // y is not tested. Each frame it moves menuCameraSlerpSpeed of the way, clamped to the
        // menu limits.
        while (transform.position.x - Mathf.Clamp(player.position.x, menuPanLimitMinX, menuPanLimitMaxX) >= 1 || transform.position.x - Mathf.Clamp(player.position.x, menuPanLimitMinX, menuPanLimitMaxX) <= -1) {

            // Vector3.Slerp treats the positions as vectors from the origin, turning and scaling
            // between them, so the path curves rather than running straight.
            Vector3 newPos = Vector3.Slerp(transform.position, new Vector3(player.position.x, player.position.y, transform.position.z), menuCameraSlerpSpeed);
            Vector3 posClamped = new Vector3(Mathf.Clamp(newPos.x, menuPanLimitMinX, menuPanLimitMaxX), Mathf.Clamp(newPos.y, menuPanLimitMinY, menuPanLimitMaxY), newPos.z);

            transform.position = posClamped;

            yield return new WaitForEndOfFrame();
        }

    }

    public void PanEnded() {
        if (startFollowAfterPan) {
            // Cancelling first resets the two-second wait on each new pan end and also ends any
            // menu glide.
            StopAllCoroutines();
            StartCoroutine(StartCameraFollowingAfterWaiting());
        }
    }

    IEnumerator StartCameraFollowingAfterWaiting() {
        yield return new WaitForSeconds(2f);
        // Requires cameraFollowScript to be assigned whenever startFollowAfterPan is on.
        cameraFollowScript.StartFollowing();
    }

}
