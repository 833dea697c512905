/*
 * Tethers the player to a hookable object under a tapped screen point with a SpringJoint2D so they
 * swing around it. ScreenToWorldRay finds the target and spends a charge. EnableHook sets the
 * joint to the current distance and starts hookCoRoutine, which each frame tops up low speed,
 * follows the target with the particle effect and watches for stalls. DisableHook releases the
 * joint, starts the cooldown and raises OnObrbitToolDisabled. It runs on a second tap, on
 * grounding, death or finish, before another power-up, on teleport, on repeated collisions, or
 * when the target vanishes or the player stops.
 */
using UnityEngine;
using System.Collections;

public class s_PowerUp_OrbitTool : s_PowerUp_Base
{
	public delegate void OrbitToolDelegate();

	public static event OrbitToolDelegate OnObrbitToolUsed;
	public static event OrbitToolDelegate OnObrbitToolDisabled;
	public static event OrbitToolDelegate OnOrbitToolChargeUsed;

	public float coolDownInSeconds = 6.0f;
	public float coolDownLeft = 0.0f;
	private bool onCoolDown = false;

	public bool infiniteCharges = false;
	public bool hooked = false;
	public Vector2 hookPoint;
	public Vector2 anchorLocalHookPoint;
	public Rigidbody2D playerRigidbody;
	public Transform connectedTransform;
	public SpringJoint2D hookJoint;
	public LineRenderer ropeObjectLineRenderer;
	public LayerMask hookableLayers;
	public float currentOrbitSpeed;
	public float minOrbitSpeed;
	public ParticleSystem ps;
	PlayerState currentPlayerState;

	public bool gravityFieldsAffectPlayerWhenHooked = false;

	public bool debugMode = false;
	public bool useChargesInDebugMode = true;

	private s_SoundScript soundScript;
	private s_PlayerPhysicsAndCollisions playerPhysicsScript;
	private s_PowerUpMenu powerUpMenuScript;
	private s_OxygenMeter playerOxygenScript;

	private int boostCount;
	private int hitCount;
	private int velocityZeroCount;
	private GameObject previousHitObject;

	void OnEnable ()
	{
		s_PlayerState.PlayerStateChanged += UpdateCurrentState;
		s_PlayerPhysicsAndCollisions.OnPlayerNonTriggerCollision += PlayerCollided;
		s_PlayerAction_PowerUps.OnPowerUpBeforeUsed += DisableHook;
		s_TeleportVortex.OnPlayerEnterTeleport += DisableHook;
		
		s_CheckpointManager.OnLoadCheckpoint -= ResetCooldown;
		s_CheckpointManager.OnLoadCheckpoint += ResetCooldown;
	}
	
	void OnDisable ()
	{
		s_PlayerState.PlayerStateChanged -= UpdateCurrentState;
		s_PlayerPhysicsAndCollisions.OnPlayerNonTriggerCollision -= PlayerCollided;

		s_PlayerAction_PowerUps.OnPowerUpBeforeUsed -= DisableHook;
		s_TeleportVortex.OnPlayerEnterTeleport -= DisableHook;

		s_CheckpointManager.OnLoadCheckpoint -= ResetCooldown;
	}
	
	/// <summary>
	/// Counts hits on different objects while hooked; touching the same object again does not
	/// count. The first counted hit starts a one-second window and sets the player's speed back to
	/// the last orbit speed, and a second counted hit inside that window detaches. For example,
	/// hitting A then B within a second gives hitCount 2 and DisableHook, while A then A leaves it
	/// at 1.
	/// </summary>
	private void PlayerCollided(GameObject hitObject)
	{
		if(hooked){
			if(previousHitObject == null)
			{
				previousHitObject = hitObject;
				boostCount = 0;
				if(hitCount < 1){
					playerPhysicsScript.ChangePlayerVelocity(-playerRigidbody.velocity);
					playerRigidbody.velocity = playerRigidbody.velocity.normalized * currentOrbitSpeed; //speed stays the same
					StartCoroutine(ResetHitCount());
				}
				hitCount += 1;
			}
			
			if(previousHitObject != hitObject)
			{
				// Setting boostCount to 0 lets hookCoRoutine top up the speed again for five more
				// frames.
				boostCount = 0;
				if(hitCount < 1){
					playerPhysicsScript.ChangePlayerVelocity(-playerRigidbody.velocity);
					playerRigidbody.velocity = playerRigidbody.velocity.normalized * currentOrbitSpeed; //speed stays the same
					StartCoroutine(ResetHitCount());
				}
				hitCount += 1;
			}
			previousHitObject = hitObject;
			
			if(hitCount >= 2)
			{
				DisableHook();
			}
		}
	}
	
	private IEnumerator ResetHitCount(){
		yield return new WaitForSeconds(1.0f);
		hitCount = 0;
	}

	void Start ()
	{
		soundScript = s_SoundScript.instance;
		playerPhysicsScript = s_PlayerPhysicsAndCollisions.instance;
		powerUpMenuScript = s_PowerUpMenu.instance;
		playerOxygenScript = s_PlayerGameObjectParts.instance.PlayerParent.GetComponent<s_OxygenMeter>();
		// Distance is set by hand in EnableHook, so auto configuration is off; enableCollision
		// keeps the player colliding with the hooked body; the joint stays off until a hook is
		// made.
		hookJoint.autoConfigureDistance = false;
		hookJoint.enableCollision = true;
		hookJoint.enabled = false;
		ps.Stop();
	}
	
	void UpdateCurrentState(PlayerState newState)
	{
		currentPlayerState = newState;
		if(currentPlayerState == PlayerState.Grounded || currentPlayerState == PlayerState.Dead || currentPlayerState == PlayerState.Finished)
		{
			DisableHook();
		}
	}
	
	public override void ActivatePowerUp(Vector2 pointOnScreen)
	{
		// A tap while hooked detaches; a tap during the cooldown, or with no charges and no
		// override, does nothing.
		if(hooked == false && onCoolDown == false)
		{
			if(PlayerData.current.ghookAmount > 0 || infiniteCharges || debugMode)
			{
				ScreenToWorldRay(pointOnScreen);
			}
			else
			{
				if(hooked)
				{
					DisableHook();
				}
			}
		}
		else
		{
			if(hooked)
			{
				DisableHook();
			}
		}

		if(powerUpMenuScript != null)
		{
			powerUpMenuScript.readyToDisableOrbitButton = !hooked;
		}
	}
	
	public void UseOrbitToolCharge()
	{
		if(!debugMode || (debugMode && useChargesInDebugMode))
		{
			if(!infiniteCharges)
			{
				PlayerData.current.UseOrbitToolCharge();
				if(OnOrbitToolChargeUsed != null)
				{
					OnOrbitToolChargeUsed();
				}
				SaveLoadData.Save();
			}
		}
		if(OnObrbitToolUsed != null)
		{
			OnObrbitToolUsed();
		}
	}
	
	public void UpdateHookPoint()
	{
		hookJoint.connectedAnchor = anchorLocalHookPoint;
	}
	
	public void ScreenToWorldRay(Vector2 pointOnScreen)
	{
		float playerZPos = -Camera.main.transform.position.z;
		Vector2 raycastHit = Camera.main.ScreenToWorldPoint(new Vector3(pointOnScreen.x, pointOnScreen.y, playerZPos));
		// OverlapPoint needs a collider in hookableLayers at the exact tapped point; a miss spends
		// nothing.
		Collider2D hit = Physics2D.OverlapPoint(raycastHit, hookableLayers);
		if(hit != null)
		{
			UseOrbitToolCharge();

			if(!infiniteCharges){
				s_AnalyticsManager.analyticsManager.ConsumableSinkEvents(ConsumableSink.OrbitSink, 1);
			}

			Vector3 hookedPointPos = hit.transform.position;
			Vector3 direction = hookedPointPos - transform.position;
			connectedTransform = hit.transform;
			EnableHook(hit.gameObject);
		}
	}
	
	private void EnableHook(GameObject hit)
	{
		Transform hookedObject = hit.transform;
		float distance = Vector2.Distance(transform.position, hookedObject.position);
		// A target with no Rigidbody2D equals the empty connectedBody, so it takes this branch and
		// no hook is made.
		if(hookJoint.connectedBody == hit.GetComponent<Rigidbody2D>())
		{
			DisableHook();
		}
		else
		{
			hookJoint.connectedBody = hit.GetComponent<Rigidbody2D>();
			hookJoint.connectedAnchor = Vector2.zero;
			// The rope length starts at the current gap, so attaching neither pulls the player in
			// nor pushes them out.
			hookJoint.distance = distance;
			
			hookJoint.enabled = true;
			hooked = true;
			StartCoroutine(hookCoRoutine());

			ps.gameObject.SetActive(true);
			ps.transform.position = hookedObject.position;
			ps.transform.localScale = new Vector2(distance,distance);
			ps.Play();

			if(soundScript != null)
			{
				soundScript.PlayLoadedSoundAtPosition(soundScript.orbitToolSound, transform.position, false);
			}
			// Oxygen stops changing while hooked; DisableHook turns it back on.
			playerOxygenScript.changeOxygen = false;
		}
	}
	
	private void DisableHook()
	{
		// This line runs even when not hooked, so every call turns oxygen change back on; the rest
		// runs only once per hook.
		playerOxygenScript.changeOxygen = true;
		if(hooked == true)
		{
			if(!debugMode){
				onCoolDown = true;
				coolDownLeft = coolDownInSeconds;
				if(powerUpMenuScript != null)
				{ 
					powerUpMenuScript.StartCoroutine(powerUpMenuScript.ImageCooldownCoroutine(powerUpMenuScript.orbitToolCooldownImage, coolDownLeft));
				}
				StartCoroutine(countCooldown(coolDownLeft));
			}
			hitCount = 0;
			hooked = false;
			hookJoint.connectedAnchor = Vector2.zero;
			hookJoint.anchor = Vector2.zero;
			hookJoint.distance = 0;
			hookJoint.connectedBody = null;
			hookJoint.enabled = false;
			hookPoint = Vector2.zero;
			ps.Stop();
			ps.gameObject.SetActive(false);
			OnObrbitToolDisabled();
		}
	}

	/// <summary>
	/// StopAllCoroutines ends the cooldown count and also any running hook loop on this component.
	/// </summary>
	private void ResetCooldown(){
		StopAllCoroutines();
		onCoolDown = false;
	}

	IEnumerator hookCoRoutine()
	{
		// Gravity fields are switched off unless this flag is set, and switched back on after
		// the loop.
		if(!gravityFieldsAffectPlayerWhenHooked)
		{
			playerPhysicsScript.canBeAffectedByGravityFields = false;
		}
		velocityZeroCount = 0;
		boostCount = 0;
		hitCount = 0;
		while(hooked)
		{
			// The speed is topped up only in the first five frames after hooking, a collision or a
			// stop. At exactly zero velocity the normalised direction is zero, so no force is
			// added. Example: minOrbitSpeed 10 and speed 4 give currentOrbitSpeed 6 and a force of
			// 300 along the motion.
			if(boostCount < 5)
			{
				if(playerRigidbody.velocity.magnitude < minOrbitSpeed)
				{
					currentOrbitSpeed = minOrbitSpeed - playerRigidbody.velocity.magnitude;
					playerRigidbody.AddForce(playerRigidbody.velocity.normalized * (currentOrbitSpeed*50));
					//changes direction in the direction current speed is going, to prevent oscilations when the speed is boosted. Also gives the impression of a smooth boost
				}
				boostCount += 1;
			}
			// This is the speed PlayerCollided restores after a hit.
			currentOrbitSpeed = playerRigidbody.velocity.magnitude;
			
			if(connectedTransform != null && connectedTransform.gameObject.activeSelf == true)
			{
				ps.transform.position = connectedTransform.position;
			}
			else
			{
				DisableHook();
			}
			
			
			// More than 20 zero-velocity frames inside the one-second window started by the first
			// one detach the hook.
			if(playerRigidbody.velocity == Vector2.zero)
			{
				if(velocityZeroCount == 0){
					StartCoroutine(ResetVelocityZeroCount());
				}
				velocityZeroCount += 1;
				boostCount = 0;
				
				if(velocityZeroCount > 20)
				{
					DisableHook();
				}
			}

			yield return new WaitForEndOfFrame();
		}
		// Runs once hooked turns false, so gravity fields come back after the hook is released.
		if(!gravityFieldsAffectPlayerWhenHooked)
		{
			playerPhysicsScript.canBeAffectedByGravityFields = true;
		}
		ps.Stop();
	}
	
	private IEnumerator ResetVelocityZeroCount(){
		yield return new WaitForSeconds(1.0f);
		velocityZeroCount = 0;
	}

	IEnumerator countCooldown(float time)
	{
		float timeLeft = time;
		while (timeLeft > 0)
		{
			yield return new WaitForEndOfFrame();
			timeLeft -= Time.deltaTime;
		}
		onCoolDown = false;
	}
}
