using UnityEngine;

//Subscribes to events for collisions on game objects, and provides a way to change state based on a collision
public class s_PlayerPhysicsAndCollisions : MonoBehaviour 
{
    #region Variables
    public static s_PlayerPhysicsAndCollisions instance;

    /*The other scripts the physics script must access*/
	s_PlayerState stateScript; //Access for state control

	s_PlayerAnimation animationScript; //Access for animations
	s_PlayerParticleEffects particleScript; //Access to the particles

	s_PlayerAction_Jump jumpScript; //Access to jumping and falling

    /*For setting up, using more information from rigidbody*/
	private Rigidbody2D playerRigidbody; //Reference to the rigidbody

    public bool grounded;
    public s_OxygenMeter oxygenScript;
    /*Gravity area tracking*/
    GameObject lastGravityCol;  //Set to a value when a new gravity collision is found

    #endregion

    #region Events
    //Called when the important player collision event happens
    public static event CollisionAction OnPlayerNonTriggerCollision;
    public static event CollisionAction OnPlayerTriggerCollision;

    public delegate void CollisionAction(GameObject hitObject);

    #endregion

    #region GameObjectOptions
    [Tooltip("If true, player speed is clamped to a certain magnitude.")]
    public bool clampPlayerSpeed = true;
    public bool canBeAffectedByGravityFields = true; //Set to false if something happens to the player and they cannot be affected by gravity fields (e.g. after a portal or something)
    #endregion

    #region Awake and Start
    void Awake()
    {
        // Set in Awake so other scripts can read it from their own Start.
        instance = this;
        playerRigidbody = GetComponent<Rigidbody2D>();
    }

    void Start () 
	{
		//Set up all the classes we need to know about
		stateScript = s_PlayerState.instance;
		animationScript = s_PlayerGameObjectParts.instance.PlayerRenderer.GetComponent<s_PlayerAnimation>();
        particleScript = s_PlayerGameObjectParts.instance.PlayerParticleEffects.GetComponent<s_PlayerParticleEffects>();
		jumpScript = s_PlayerGameObjectParts.instance.gameObject.GetComponent<s_PlayerAction_Jump> ();
	}
    #endregion

    #region EnableAndDisable
    void OnEnable()
    {
        // Subscribed only while enabled, so loading a checkpoint stops the player only when this
        // component is active.
        s_CheckpointManager.OnAfterLoad += StopPlayerMovement;
    }

    void OnDisable()
    {
        s_CheckpointManager.OnAfterLoad -= StopPlayerMovement;
    }
    #endregion

    #region AddForceAndChangingVelocity
    public void AddVectorForceToPlayer(Vector2 direction)
    {
        //Apply the new velocity to the player
        playerRigidbody.AddForce(direction);
    }

    public void ChangePlayerVelocity(Vector2 newVelocity)
    {
        playerRigidbody.velocity = newVelocity;
    }

    public void StopPlayerMovement()
    {
        playerRigidbody.velocity = Vector3.zero;
        playerRigidbody.angularVelocity = 0;
    }

    #endregion

    #region CollisionDetection
    void OnCollisionEnter2D(Collision2D col)
    {
        GameObject hit = col.gameObject;
        string tagOfHit = hit.tag;

        // Raised before any tag handling, so subscribers see every solid hit, including ground and
        // black holes.
        if (OnPlayerNonTriggerCollision != null) { OnPlayerNonTriggerCollision(hit); }

        //Collide with the ground
        if (tagOfHit.Equals("Ground"))
        {
            // Only the first contact is used, and its normal becomes the player's up axis on
            // landing.
            ContactPoint2D contact = col.contacts[0]; //Get the contact point
            // Landing always discards momentum, so the grounded player does not slide along the
            // surface.
            playerRigidbody.velocity = new Vector3(0, 0, 0); //Stop velocity
            stateScript.ChangePlayerState(PlayerState.Grounded); //Change the player state
            transform.up = contact.normal; //Rotate the player accordingly

            //Check if the player was flying
            if (animationScript.CurrentAnimIsName("flying") || animationScript.CurrentAnimIsName("low oxygen2")) 
            {
                animationScript.SetAnimatorTrigger("Land");
                //play smoke effect
                particleScript.EmitOnceRandomize(particleScript.SmokeParticles, 5, 10);
            }
        }
        else if (tagOfHit.Equals("BlackHole")){ } //Don't do smoke for black hole
        else
        { //Any other collision just produces smoke
            particleScript.EmitAtPositionRandomize(particleScript.SmokeParticles, 5, 10, col.contacts[0].point);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        GameObject hit = other.gameObject;
        string tagOfHit = hit.tag;

        if (OnPlayerTriggerCollision != null) { OnPlayerTriggerCollision(hit); }

        if (tagOfHit.Equals("GravityArea"))
        {
            // Only one area is tracked. Re-entering the same one does not restart regen, and
            // entering another replaces it.
            if (lastGravityCol == null || lastGravityCol != hit) //Entered a new gravity area
            {
                lastGravityCol = hit; //Assign a new last gravity
                s_PlanetGravity planetGrav = hit.GetComponent<s_PlanetGravity>();
                if (planetGrav.canRestoreOxygen)
                {
                    oxygenScript.StartOxygenRegen();
                }
            }
            // A grounded player keeps the Grounded state when touching an area trigger.
            if (stateScript.currentState != PlayerState.Grounded)
            {
                stateScript.ChangePlayerState(PlayerState.Flying);
                animationScript.ForcePlayAnimation(animationScript.flyStateName); //Force this state to be played immediately
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        GameObject hit = other.gameObject;
        string tagOfHit = hit.tag;

        // While canBeAffectedByGravityFields is false, exits are ignored entirely, so state and
        // oxygen are left as they were.
        if (tagOfHit.Equals("GravityArea") && canBeAffectedByGravityFields)
        {
            // Degen starts only when leaving the tracked area. After the tracked area is replaced,
            // leaving the earlier one does not switch oxygen.
            if (lastGravityCol == hit)
            {
                lastGravityCol = null;

                s_PlanetGravity planetGrav = hit.GetComponent<s_PlanetGravity>();
                if (planetGrav.canRestoreOxygen)
                {
                    oxygenScript.StartOxygenDegen();
                }
            }

            // Any gravity-area exit sets InSpace, even one that is not the tracked area.
            stateScript.ChangePlayerState(PlayerState.InSpace);
            animationScript.ForcePlayAnimation(animationScript.flyStateName); //Force this state to be played immediately
        }
    }
    #endregion

    #region HitByExplosionAndClampSpeed
    public void HitByExplosion() //Called when the player is trying to detonate, but is on the planet
    {
        StopPlayerMovement();
        //If we're on the ground, we need to blow the player off the planet
        if (stateScript.currentState == PlayerState.Grounded)
        {
            // Unchilds only when the parent has a planet core, which a grounded player is expected
            // to have as its parent.
            if(transform.parent.GetComponent<s_PlanetCoreCollide>())
                transform.parent.GetComponent<s_PlanetCoreCollide>().UnChildPlayer(transform);

            stateScript.ChangePlayerState(PlayerState.Flying);
            animationScript.ResetAnimatorTriggers();
            animationScript.SetAnimatorTrigger("Flying");
        }

        jumpScript.CancelJump();
        jumpScript.UnCancelJump();
    }
    #endregion
}
