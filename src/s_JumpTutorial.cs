/*
 * Drives the jump tutorial. On start, a coroutine disables camera follow and pans the camera to
 * the player, and, when zoomToBoost is set, on to the jump boost and back. It then returns control
 * to the game and opens the drag example panel. A jump-tutorial event runs SetUpTutorial, which
 * subscribes to child triggers, jumps and game-state changes, caps max jump power at startValue
 * and shows the boost. Touching the boost restores the saved power, and passing the level ends the
 * tutorial with analytics and a completion event.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class s_JumpTutorial : MonoBehaviour
{
    public delegate void JumpTutorialDelegate();
    public static event JumpTutorialDelegate onJumpTutorialComplete;

    /// <summary>
    /// When false, the pan stops at the player and skips the boost.
    /// </summary>
    public bool zoomToBoost;
    [Header("Camera values")]
    public float startCameraDistance;
    public float defaultCameraDistance;
    private float targetCameraDistance;
    public float startZoomSpeed;
    public float secondZoomSpeed;
    /// <summary>
    /// startZoomSpeed until the camera first reaches the player, secondZoomSpeed afterwards, in
    /// units per second.
    /// </summary>
    private float cameraZoomSpeed;
    public float startDelay;
    public float delayAtBoost;

    //Other things
    public GameObject tutorialCanvas;
    private s_GameController gameControllerScript;
    private s_CameraFollow cameraFollowScript;
    private GameObject boundariesGameObject;
    /// <summary>
    /// Max jump power until the tutorial boost is collected.
    /// </summary>
    public float startValue = 5.5f;
    /// <summary>
    /// Player's max jump power, saved before startValue replaces it and restored when the boost is
    /// touched.
    /// </summary>
    private float normalValue;
    public GameObject jumpBoost;
    public GameObject didLandOnPlanetCheck;
    private Transform boundaries;
    private Transform player;
    private s_PlayerAction_Jump jumpScript;
    private s_AnalyticsManager analyticManager;
    public s_TutorialScript tutScript;
    private bool tutActive = false;
    /// <summary>
    /// Loop condition of the pan coroutine; ContinueTutorial clears it.
    /// </summary>
    public bool isZooming;
    private Camera mainCamera;
    /// <summary>
    /// Together with reachedPlayer, this splits the pan into three legs: to the player, to the
    /// boost, and back to the player.
    /// </summary>
    private bool reachedPlayer;
    private bool reachedBoost;

    private void Start()
    {
        // The pan starts on every scene start, whether or not a jump-tutorial event arrives.
        StartCoroutine(BeginTutorialZoom());
    }

    private void OnEnable()
    {
        s_TutorialEvent.onStartTutorialEvent += StartTutorial;
    }

    private void OnDisable()
    {
        s_TutorialEvent.onStartTutorialEvent -= StartTutorial;
        // Removing a handler that was never added is harmless, so every subscription made by
        // SetUpTutorial is dropped here unconditionally.
        s_ChildTrigger.ChildTriggered -= ChildTriggered;
        s_PlayerAction_Jump.PlayerJumped -= PlayerJumped;
        s_GameController.OnStateChange -= OnStateChange;
    }

    private void OnStateChange(GameState newState)
    {
        // Subscribed only in SetUpTutorial after analyticManager is set, so the manager is
        // available here.
        if (newState == GameState.PassedLevel)
        {
            tutActive = false;
            analyticManager.TutorialEvent(TutorialAnalyticEvent.TutorialCompleted);
            onJumpTutorialComplete();
        }
    }

    private void PlayerJumped()
    {
        // Unsubscribes itself so only the first jump is reported.
        s_PlayerAction_Jump.PlayerJumped -= PlayerJumped;
        analyticManager.TutorialEvent(TutorialAnalyticEvent.PlayerJumped);
    }

    private void ChildTriggered(Transform childsParent, Collider2D col)
    {
        // Only triggers from this object's own children, entered by a collider tagged Player,
        // count.
        if (childsParent == gameObject.transform && col.tag == "Player")
        {
            analyticManager.TutorialEvent(TutorialAnalyticEvent.GotJumpBoost);
            // Restores the power saved in SetUpTutorial and re-enables zoom on jumping.
            jumpScript.maxJumpPower = normalValue;
            jumpScript.dontZoomWhenJumping = false;
            jumpBoost.SetActive(false);
            tutScript.OpenTutorialPanel(JumpTutPanel.GotBoost);
        }
    }

    public void StartTutorial(s_TutorialEvent tutorialScript)
    {
        if (tutorialScript.tutorialType == TutorialEventType.JumpTutorial)
        {
            tutActive = true;
            SetUpTutorial();
        }
    }

    private void SetUpTutorial()
    {
        // These subscriptions stay until OnDisable.
        s_ChildTrigger.ChildTriggered += ChildTriggered;
        s_PlayerAction_Jump.PlayerJumped += PlayerJumped;
        s_GameController.OnStateChange += OnStateChange;

        analyticManager = s_AnalyticsManager.analyticsManager;
        jumpScript = GameObject.FindWithTag("Player").GetComponent<s_PlayerAction_Jump>();
        analyticManager.TutorialEvent(TutorialAnalyticEvent.TutorialStarted);

        gameControllerScript = s_GameController.gameControllerSingleton;
        gameControllerScript.allowStartZoom = false;
        didLandOnPlanetCheck.SetActive(true);
        jumpBoost.SetActive(true);
        jumpScript.dontZoomWhenJumping = true;
        // Saved before the overwrite, otherwise the later restore would give back startValue.
        normalValue = jumpScript.maxJumpPower;
        jumpScript.maxJumpPower = startValue;
    }

    void ContinueTutorial()
    {
        // Returns control to the game and ends the pan loop; the drag panel opens only when the
        // tutorial is active.
        gameControllerScript.ChangeGameState(GameState.PlayingLevel);
        isZooming = false;

        if (tutActive)
        {
            tutorialCanvas.SetActive(true);
            tutScript.OpenTutorialPanel(JumpTutPanel.DragExample);
        }
    }

    public IEnumerator BeginTutorialZoom()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        
        if (mainCamera == null)
        {
            mainCamera = Camera.main;
        }
        
        cameraFollowScript = mainCamera.GetComponent<s_CameraFollow>();
        // Disabled so the follow script does not compete with the coroutine for the camera
        // position.
        cameraFollowScript.enabled = false;

        if (gameControllerScript == null)
        {
            gameControllerScript = s_GameController.gameControllerSingleton;
        }

        isZooming = true;
        yield return new WaitForSeconds(startDelay);
        
        targetCameraDistance = startCameraDistance;
        cameraZoomSpeed = startZoomSpeed;

        // Trace with zoomToBoost set: leg one reaches the player, sets reachedPlayer and waits.
        // Leg two reaches the boost, sets reachedBoost, clears reachedPlayer and waits. Leg three
        // returns to the player, and because reachedBoost is set, ContinueTutorial ends the loop.
        // Without zoomToBoost, the pass after the first arrival takes the final branch.
        while (isZooming)
        {
            // The pan moves the camera's position, so it works with the levels' orthographic camera too.
            {
                if (!reachedPlayer)
                {
                    float xPos = player.position.x;
                    float yPos = player.position.y;
                    // z is held at defaultCameraDistance while x and y follow the player.
                    float zPos = defaultCameraDistance;

                    Vector3 target = new Vector3(xPos, yPos, zPos);

                    // Each step moves at most cameraZoomSpeed × deltaTime; for example, speed 10
                    // and deltaTime 0.02 move 0.2 units. MoveTowards stops exactly on the target,
                    // so the equality check below ends the leg.
                    mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, target, cameraZoomSpeed * Time.deltaTime);

                    if (mainCamera.transform.position == target)
                    {
                        targetCameraDistance = defaultCameraDistance;
                        cameraZoomSpeed = secondZoomSpeed;
                        reachedPlayer = true;
                        // After this wait on the first arrival, reachedBoost is still false, so
                        // the next pass heads for the boost.
                        yield return new WaitForSeconds(delayAtBoost);

                        if (reachedBoost)
                        {
                            ContinueTutorial();
                            cameraFollowScript.enabled = true;
                        }
                    }
                }
                else if (!reachedBoost && zoomToBoost)
                {
                    float xPos = jumpBoost.transform.position.x;
                    float yPos = jumpBoost.transform.position.y;
                    float zPos = defaultCameraDistance;

                    Vector3 target = new Vector3(xPos, yPos, zPos);

                    mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, target, cameraZoomSpeed * Time.deltaTime);

                    if (mainCamera.transform.position == target)
                    {
                        reachedBoost = true;
                        reachedPlayer = false;
                        yield return new WaitForSeconds(delayAtBoost);
                    }
                }
                else
                {
                    cameraFollowScript.enabled = true;
                    ContinueTutorial();

                }
            }
            
            // Steps once per physics update.
            yield return new WaitForFixedUpdate();
        }
        
    }

    void MoveCamera(Transform target)
    {
        // Performs the same single pan step as the loop does inline, toward any transform, with z
        // held at defaultCameraDistance.
        float xPos = target.position.x;
        float yPos = target.position.y;
        float zPos = defaultCameraDistance;

        Vector3 targetPos = new Vector3(xPos, yPos, zPos);
                       
        mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, targetPos, cameraZoomSpeed * Time.deltaTime);
    }
}
