/*
 * Charges and fires the player's jump from a drag. GatherPower runs on each drag update: it
 * records the drag start once, recomputes direction and speed, redraws the trajectory and scales
 * the jump zoom. Jump runs when the drag ends and applies the velocity if the result is strong
 * enough. CancelJump, also run when the player dies, drops the charge and blocks further charging
 * until Jump or a checkpoint load clears canceledJump. While charging, FixedUpdate recomputes the
 * trajectory if the player has moved, so the preview follows the body.
 */
using UnityEngine;

/// <summary>
/// Turns a drag into a jump: the drag vector, clamped to the player's local limits, gives the
/// direction, and its length times jumpPowerMultiplier, capped at maxJumpPower while
/// clampJumpPower is set, gives the speed.
/// </summary>
public class s_PlayerAction_Jump : MonoBehaviour {

    /// <summary>
    /// Set in Awake so other scripts can reach the component; a later instance replaces an earlier
    /// one.
    /// </summary>
    public static s_PlayerAction_Jump instance = null;

    [Tooltip("The multiplier for the jump vector. The higher this is, the more powerful the jump.")]
    public float jumpPowerMultiplier = 5f;

    [Tooltip("The maximum magnitude of the jump vector. If clamped, this is the maximum power of the jump.")]
    public float maxJumpPower = 500;

    [Tooltip("Is the jump power clamped? If False, the player can jump with infinite strength.")]
    public bool clampJumpPower = true;

    /// <summary>
    /// True from the first unblocked GatherPower of a drag until the jump resolves or is canceled;
    /// s_PlayerActions reads it to cancel a charge when another gesture starts.
    /// </summary>
    public bool gatheringJumpPower = false;
    /// <summary>
    /// Makes GatherPower return early for the rest of a canceled drag; Jump or a checkpoint load
    /// clears it.
    /// </summary>
    public bool canceledJump = false;

    public delegate void PlayerJump();
    /// <summary>
    /// PlayerChargingJump is raised on every GatherPower that is not blocked; PlayerJumped is
    /// raised only when a jump actually launches.
    /// </summary>
    public static event PlayerJump PlayerChargingJump;
    public static event PlayerJump PlayerJumped;

    
    /// <summary>
    /// Kept in screen space so the start point can be reprojected on every update, because the
    /// world point under the same screen spot moves when the camera pans or zooms.
    /// </summary>
    private Vector2 touchStartPosOnScreen;

    public Vector2 touchStartPos = new Vector2();
    public Vector2 touchCurrentPos = new Vector2();
    public Vector2 touchEndPos = new Vector2();
    private Vector2 jumpDir = new Vector2();
    public Vector2 localJumpDir = new Vector2();
    public Vector2 clampedJumpDir = new Vector2();
    public Vector2 jumpDirNormalized = new Vector2();
    public float jumpSpeed = 0f;
    public float jumpSpeedClamped = 0f;
    /// <summary>
    /// Bounds on the jump direction in the player's local frame; UpdateTrajectory clamps each local
    /// component into them unless the player is on a wall.
    /// </summary>
    public float minX, maxX, minY, maxY;
   
    private s_PlayerPhysicsAndCollisions physicsScript;
    private s_PlayerAnimation animationScript;
    private s_SoundScript soundScript;
    private s_PinchZoom pinchScript;
    private s_GameUIController guiCont;
    public s_PlayerTrajectory trajectoryScript;
    public Vector2 predictedJumpForce;

    public bool dontZoomWhenJumping = false;

    public bool reverseJumpVector = false;

    private Vector3 startPosition;
    private s_PlayerState stateScript;
    private s_CheckpointManager checkpointScript;
    public int jumpCount;
    public bool isOnWall = false;
    private Camera mainCamera;
    // Use this for initialization
    void Awake() {
        instance = this;
    }

    void Start() {
        mainCamera = Camera.main;
        physicsScript = s_PlayerPhysicsAndCollisions.instance;
        animationScript = s_PlayerGameObjectParts.instance.PlayerRenderer.GetComponent<s_PlayerAnimation>();
        guiCont = GameObject.FindGameObjectWithTag("GameUI").GetComponent<s_GameUIController>();
        checkpointScript = transform.GetComponent<s_CheckpointManager>();
        soundScript = s_SoundScript.instance;
        pinchScript = Camera.main.GetComponent<s_PinchZoom>();
        stateScript = s_PlayerState.instance;



        jumpDir = jumpDirNormalized = Vector2.zero;
        jumpSpeed = jumpSpeedClamped = 0;

        jumpCount = 0;
        // Reference position for the movement check in FixedUpdate; GatherPower resets it on every
        // drag update.
        startPosition = transform.position;

    }

    void OnEnable () {
        s_PlayerDeath.PlayerDiedEvent += PlayerDied;

        s_CheckpointManager.OnLoadCheckpoint += UnCancelJump;
    }
    void OnDisable () {
        s_PlayerDeath.PlayerDiedEvent -= PlayerDied;

        s_CheckpointManager.OnLoadCheckpoint -= UnCancelJump;
    }

    void FixedUpdate () {
        // The preview is recomputed between drag updates only if the player moved since the last
        // GatherPower. The stored jumpDir is reused, but clamping follows the player's current
        // rotation.
        if (gatheringJumpPower && startPosition != transform.position) {
            UpdateTrajectory();
        }
    }

    void PlayerDied (CauseOfDeath death) {
        CancelJump();
    }

    public void GatherPower(Vector2 curTouchLocScreen) {
        startPosition = transform.position;
        // Drawing is switched on even for a canceled drag; the early return below only skips the
        // power calculation.
        trajectoryScript.draw = true;

        if (canceledJump) {
            return;
        }

        // Jump and CancelJump switch this back to true when the charge ends.
        guiCont.ToggleRayCastBlock(false);

        Vector3 worldPoint = GetWorldPos(curTouchLocScreen);

        // The first call of a drag fixes the start point on screen. Later calls reproject that
        // screen point, so the drag vector is always measured from where the finger went down, in
        // current world coordinates.
        if (!gatheringJumpPower) {
            touchStartPosOnScreen = curTouchLocScreen;
            touchStartPos = worldPoint;
            gatheringJumpPower = true;
        }
        else {
            touchStartPos = GetWorldPos(touchStartPosOnScreen);
        }

        touchCurrentPos = worldPoint;

        UpdateJumpValues(touchStartPos, touchCurrentPos);

        UpdateCameraZoom();

        if (PlayerChargingJump != null) {
            PlayerChargingJump();
        }

        // The charge animation starts only from idle or landing, so repeated drag updates do not
        // retrigger it mid-charge.
        if (animationScript.CurrentAnimIsName("idle") || animationScript.CurrentAnimIsName("landing")) {
            animationScript.SetAnimatorTrigger("ChargeJump");
        }
    }

    public void Jump () {
        guiCont.ToggleRayCastBlock(true);

        if (canceledJump) {
            canceledJump = false;
        }

        trajectoryScript.draw = false;

        // allowedDirection is read from the trajectory script; when it is false, the release plays
        // the cancel animation and applies no velocity.
        if (trajectoryScript.allowedDirection) {
            trajectoryScript.draw = false;
            touchEndPos = touchCurrentPos;


            // Recomputed with the final touch so the launch uses the same clamped direction and
            // speed as the last preview.
            UpdateJumpValues(touchStartPos, touchEndPos);

            Vector2 jumpVector = jumpDirNormalized * jumpSpeedClamped;


            // Short drags do not launch: with the default multiplier of 5, a drag of 0.4 world
            // units gives speed 2.0, which is below 2.5, and ends in the cancel animation. If
            // clamping collapses the direction to zero, the normalized vector is zero and the jump
            // is rejected too.
            if (jumpVector.magnitude >= 2.5)
            {
                // The checkpoint is saved while the player is still grounded, before the parent
                // and velocity change.
                checkpointScript.SaveCheckpoint();

                // If the current parent carries s_PlanetCoreCollide, it is asked to release the
                // player before velocity is applied.
                if (transform.parent.GetComponent<s_PlanetCoreCollide>()) {
                    s_PlanetCoreCollide colScript = transform.parent.GetComponent<s_PlanetCoreCollide>();
                    colScript.UnChildPlayer(transform);
                }

                physicsScript.ChangePlayerVelocity(jumpVector);
                stateScript.ChangePlayerState(PlayerState.Flying);
                ResetLocations();

                animationScript.SetAnimatorTrigger("Jump");
                animationScript.ResetAnimatorTrigger("ChargeJump");

                if (soundScript != null) {
                    soundScript.PlayAudioClip(soundScript.jumpSound, 1);
                }

                // s_PlayerActions allows power-ups only once this count reaches 1.
                jumpCount += 1;

                if (PlayerJumped != null) {
                    PlayerJumped();
                }

                pinchScript.ResetJumpZoomCamera();
            }
            else {
                animationScript.ResetAnimatorTrigger("ChargeJump");
                animationScript.SetAnimatorTrigger("CancelJump");
            }

            gatheringJumpPower = false;

            trajectoryScript.HideTrajectory();
        }
        else
        {
            animationScript.SetAnimatorTrigger("CancelJump");
        }

        // These resets run on every release, whether the jump launched, was too weak or was aimed
        // in a direction that is not allowed.
        animationScript.ResetAnimatorTrigger("ChargeJump");
        pinchScript.ResetJumpZoomCamera();


        gatheringJumpPower = false;

        trajectoryScript.HideTrajectory();

    }

    /// <summary>
    /// Can run at any moment, including on death; canceledJump is left set, so further updates of
    /// the current drag cannot restart charging.
    /// </summary>
    public void CancelJump (){
        guiCont.ToggleRayCastBlock(true);
        gatheringJumpPower = false;
        ResetLocations();
        animationScript.ResetAnimatorTrigger("ChargeJump");
        animationScript.SetAnimatorTrigger("CancelJump");
        canceledJump = true;
        animationScript.ResetAnimatorTrigger("CancelJump");
        trajectoryScript.HideTrajectory();
        pinchScript.ResetJumpZoomCamera();
    }

    void ResetLocations () {
        touchStartPos = Vector2.zero;
        touchCurrentPos = Vector2.zero;
        touchEndPos = Vector2.zero;

        trajectoryScript.HideTrajectory();
    }

    Vector3 GetWorldPos (Vector2 touchLocationOnScreen) {
        // Touch points are projected at a fixed distance of 15 in front of the camera, so drag
        // vectors are measured on that plane.
        return mainCamera.ScreenToWorldPoint(new Vector3(touchLocationOnScreen.x, touchLocationOnScreen.y, 15));
    }

    void UpdateJumpValues (Vector2 startPos, Vector2 endPos) {
        // By default the jump goes opposite to the drag, like a slingshot: start (0,0) and end
        // (-2,-1) give jumpDir (2,1). reverseJumpVector makes the jump follow the drag instead.
        if (reverseJumpVector) {
            jumpDir = (endPos - startPos);
        }
        else {
            jumpDir = (startPos - endPos);
        }

        UpdateTrajectory();

    }

    void UpdateTrajectory() {
        if (isOnWall) {
            // allow any direction if player is stuck to a wall
            jumpDirNormalized = jumpDir.normalized;
        }
        else {
            // lock jump to local player direction so can't jump backwards
            localJumpDir = transform.InverseTransformDirection(jumpDir.x, jumpDir.y, 0);

            // Example with minY 0: a local direction of (1,-3) clamps to (1,0), so an aim into the
            // ground is flattened to sideways before being turned back into world space.
            float limitedX = Mathf.Clamp(localJumpDir.x, minX, maxX);
            float limitedY = Mathf.Clamp(localJumpDir.y, minY, maxY);

            Vector3 limitedDir3 = transform.TransformDirection(limitedX, limitedY, 0);
            clampedJumpDir = new Vector2(limitedDir3.x, limitedDir3.y);

            jumpDirNormalized = clampedJumpDir.normalized;
        }
        
        

        // Speed uses the unclamped drag length, so direction clamping changes only the aim. For
        // example, jumpDir (3,4) gives 5 × 5 = 25, which stays under the default cap of 500; a
        // drag of length 120 gives 600, capped to 500.
        jumpSpeed = jumpPowerMultiplier * jumpDir.magnitude;
        jumpSpeedClamped = clampJumpPower ? Mathf.Clamp(jumpSpeed, 0, maxJumpPower) : jumpSpeed;

        trajectoryScript.DrawTrajectory();

    }

    public void UnCancelJump () {
        canceledJump = false;
    }

    public void UpdateCameraZoom() {
        // Zoom runs from 0 to 1 while clampJumpPower keeps jumpSpeedClamped at most maxJumpPower.
        float zoomAmount = jumpSpeedClamped / maxJumpPower;

        // For example, jumpSpeedClamped 250 with maxJumpPower 500 passes 0.5 to JumpZoom; no zoom
        // is requested when dontZoomWhenJumping is set or the aim is not allowed.
        if (!dontZoomWhenJumping && trajectoryScript.allowedDirection) {
            pinchScript.JumpZoom(zoomAmount);
        }
    }

}
