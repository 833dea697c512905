/*
 * Previews a jump arc for objectToThrow by stepping a projectile through gravity areas. Start
 * builds a fixed pool of dots; DrawTrajectory takes aim and speed from s_PlayerAction_Jump, and
 * UpdateTrajectory places line points and dots step by step, calling IsPointInGravityArea at each
 * point. That check shares state with the loop: it sets the dot colour, zeroes velocity and flags
 * a hit that freezes the rest of the arc. It also sets allowedDirection, which marks a block met
 * at the start of the arc.
 */
using UnityEngine;
using TMPro;

public class s_PlayerTrajectory : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake; with several instances the last one to wake is kept.
    /// </summary>
    public static s_PlayerTrajectory instance;

    public Vector3 currentPos, direction;
    private Vector3 position, velocity;
    public LineRenderer lineRenderer;
    public Transform objectToThrow;
    private Vector3 startPosition;

    private Rigidbody2D rb;
    private CircleCollider2D trajectoryCollider;

    public float speed = 0.02f;
    public float colliderRadius = 0.5f;

    /// <summary>
    /// Fixes both the line's point count and the dot pool size set up in Start.
    /// </summary>
    private int numSteps = 50;

    public bool draw = true;

    public LayerMask gravityLayer;
    public Color lineColor = Color.white;
    private Color pointDrawColor = Color.white;

    public GameObject testBall;
    public GameObject[] balls;
    public SpriteRenderer[] ballRenderers;
    private s_PlayerAnimation animationScript;
    private s_PlayerAction_Jump playerJumpScript;

    public bool allowedDirection = true;

    private Vector3 gravityVector;
    private Vector2 gravityDir;
    private float timeDelta;
    private bool hasHitAnObject;

    public int ballNumber;

    void Awake() {
        instance = this;
    }

    void Start() {

        startPosition = objectToThrow.position;
        lineRenderer.useWorldSpace = true;
        lineRenderer.positionCount = numSteps;

        rb = objectToThrow.GetComponent<Rigidbody2D>();
        trajectoryCollider = objectToThrow.GetComponent<CircleCollider2D>();
        colliderRadius = trajectoryCollider.radius;

        balls = new GameObject[numSteps];
        ballRenderers = new SpriteRenderer[numSteps];

        for (int i = 0; i < numSteps; i++) {
            balls[i] = Instantiate(testBall, Vector3.zero, Quaternion.identity);
            balls[i].transform.SetParent(this.transform);

            ballRenderers[i] = balls[i].GetComponent<SpriteRenderer>();
            // Later dots sort above earlier ones.
            ballRenderers[i].sortingOrder = i;

            // Even-index dots keep their renderer off, so only every second dot is visible while
            // active.
            if(i % 2 == 0) {
                ballRenderers[i].enabled = false;
            }

            balls[i].SetActive(false);

            float d = balls[i].transform.localScale.x;
            // Each dot is 0.005 smaller than the one before; e.g. prefab scale 0.3 gives 0.25 at
            // index 10, and any negative result becomes 0.05.
            float newDiameter = d - i * 0.005f;
            
            if (newDiameter < 0) {
                newDiameter = 0.05f;
            }

            balls[i].transform.localScale = new Vector3(newDiameter, newDiameter, newDiameter);
        }

        animationScript = s_PlayerAnimation.instance;
        playerJumpScript = s_PlayerAction_Jump.instance;

    }

    public void DrawTrajectory() {

        direction = playerJumpScript.jumpDirNormalized;
        speed = playerJumpScript.jumpSpeedClamped;

        UpdateTrajectory(objectToThrow.position, direction * speed);

    }

    void UpdateTrajectory(Vector3 initialPosition, Vector3 initialVelocity) {

        gravityVector = Vector3.zero;
        hasHitAnObject = false;

        // Each step spans one physics timestep.
        timeDelta = Time.fixedDeltaTime;

        startPosition = initialPosition;
        position = initialPosition;
        velocity = initialVelocity;

        animationScript.ChangePlayerHeading(initialPosition + initialVelocity);

        ballNumber = 0;

        int endBallNumber = 0;

        for (int i = 0; i < numSteps; ++i) {

            if (!hasHitAnObject) {

                lineRenderer.SetPosition(i, position);

                ballNumber++;

                balls[i].SetActive(true);
                balls[i].transform.position = position;

                // The colour is applied before this point is tested, so each dot shows the result
                // found at the previous point.
                ballRenderers[i].color = pointDrawColor;

                gravityVector = IsPointInGravityArea(position, i);

                // Constant-acceleration update using the velocity from before this step's change;
                // a hit found in the check has already zeroed velocity.
                position += velocity * timeDelta + 0.5f * gravityVector * timeDelta * timeDelta;
                velocity += gravityVector * timeDelta;

            } else {

                // After a hit, one end dot is shown at the stop point and every later dot is
                // hidden; the rest of the line is held at the stop point.
                lineRenderer.SetPosition(i, position);

                if (endBallNumber == 0) {

                    endBallNumber++;

                    balls[i].SetActive(true);
                    balls[i].transform.position = position;

                    ballRenderers[i].color = pointDrawColor;

                } else {

                    balls[i].SetActive(false);

                }

                

                
            }

        }

    }

    Vector2 IsPointInGravityArea(Vector2 position, int ballIndex) {

        // All overlaps within colliderRadius on gravityLayer are handled in array order, so colour
        // and force reflect every collider found, not just one.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(position, colliderRadius, gravityLayer);

        gravityDir = Vector2.zero;
        pointDrawColor = Color.white;

        foreach (var col in colliders) {

            switch (col.tag) {
                case "GravityArea":

                    // ballNumber counts dots placed so far, so it is 1 at the first point; a
                    // gravity area from the fourth dot on clears a start-of-arc block.
                    if (ballNumber > 3) {
                        allowedDirection = true;
                    }

                    pointDrawColor = lineColor;

                    s_PlanetGravity gravityScript = col.GetComponent<s_PlanetGravity>();

                    float pullForceFactor = gravityScript.pullForce;
                    
                    // Points toward the area's centre when pullForce is negative and away when
                    // positive, and already carries one timeDelta; e.g. pullForce -10 with step
                    // 0.02 gives 0.2 toward the centre.
                    gravityDir += ((Vector2)col.transform.position - position).normalized * -(pullForceFactor) * timeDelta;

                    break;
                case "TrajectoryBlock":
                    
                    // A block within the first three dots marks the aim as not allowed.
                    if (ballNumber <= 3) {
                        allowedDirection = false;
                    }

                    pointDrawColor = Color.red;

                    velocity = Vector3.zero;
                    hasHitAnObject = true;

                    gravityDir = Vector2.zero;
                    break;
                // Any other tag on gravityLayer stops the arc like a block but leaves
                // allowedDirection unchanged.
                default:
                    pointDrawColor = Color.red;

                    velocity = Vector3.zero;
                    hasHitAnObject = true;

                    gravityDir = Vector2.zero;
                    break;
            }

        }

        return gravityDir;
    }

    public void HideTrajectory() {

        draw = false;

        // Only the dots are hidden; the line renderer keeps its positions.
        for(int i = 0; i < balls.Length; i++) {

            balls[i].SetActive(false);

        }
        
    }
}
