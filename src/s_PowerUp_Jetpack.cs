/*
 * Launches the player toward a tapped screen point and spends a jetpack charge. ActivatePowerUp
 * turns the point into a world direction scaled to a fixed force and clears the player's motion
 * before pushing. It then shows the burst and sound and starts a cooldown coroutine, which blocks
 * reuse until it clears the flag. A checkpoint load stops that coroutine and ends the cooldown at
 * once. Debug mode skips the cooldown and, with useChargesInDebugMode off, the charge cost.
 */
using UnityEngine;
using System.Collections;

public class s_PowerUp_Jetpack : s_PowerUp_Base 
{
	public float coolDownInSeconds = 6.0f;
	public float coolDownLeft = 0.0f;
	public bool onCooldown = false;
	public bool infiniteCharges = false;
	public float power = 500.0f;
	public Vector2 direction;
	public ParticleSystem particles;

	public bool debugMode = false;
	public bool useChargesInDebugMode = true;

	public delegate void JetpackDelegate();
	public static event JetpackDelegate OnJetpackUsed;
	public static event JetpackDelegate OnJetpackChargeUsed;

	private s_SoundScript soundScript;
	private s_PlayerPhysicsAndCollisions playerPhysics;
	private s_PlayerParticleEffects particleScript;
	private s_PowerUpMenu powerUpMenuScript;

	void Start ()
	{
		soundScript = s_SoundScript.instance;
		playerPhysics = s_PlayerPhysicsAndCollisions.instance;
		powerUpMenuScript = s_PowerUpMenu.instance;
	}

	void OnEnable(){
		s_CheckpointManager.OnLoadCheckpoint -= ResetCooldown;
		s_CheckpointManager.OnLoadCheckpoint += ResetCooldown;
	}

	void OnDisable(){
		s_CheckpointManager.OnLoadCheckpoint -= ResetCooldown;
	}

	private void ResetCooldown(){
		StopAllCoroutines();
		onCooldown = false;
	}
	
	public override void ActivatePowerUp(Vector2 pointOnScreen)
	{
		if(PlayerData.current.jetpackAmount > 0 || debugMode || infiniteCharges)
		{
			if(onCooldown == false)
			{
				particleScript = s_PlayerParticleEffects.instance;

				// The depth is the camera's z negated, so for a camera looking along +z the world
				// point lies on the z = 0 plane.
				Vector3 mousePosFar = new Vector3(pointOnScreen.x, pointOnScreen.y, -Camera.main.transform.position.z);
				Vector2 raycastHit = Camera.main.ScreenToWorldPoint(mousePosFar);
				direction = raycastHit - (Vector2)transform.position;
				
				if(debugMode == false)
				{
					onCooldown = true;
					coolDownLeft = coolDownInSeconds;
					StartCoroutine(countCooldown(coolDownLeft));
				}

				// Normalising drops the tap distance: a tap 3 right and 4 up gives (0.6, 0.8) ×
				// 500 = (300, 400) whatever its range.
				direction = direction.normalized * power;
				// Stopping first makes the burst replace the current velocity rather than add to
				// it.
				playerPhysics.StopPlayerMovement();
				playerPhysics.AddVectorForceToPlayer(direction);

				particleScript.EmitContinuousAtPosition(particleScript.JetpackBurst, transform.position, 0.8f);
				particleScript.JetpackBurst.transform.rotation = Quaternion.LookRotation(s_PlayerGameObjectParts.instance.PlayerParent.GetComponent<Rigidbody2D>().velocity.normalized); //particles look rotation

				soundScript.PlayLoadedSoundAtPosition(soundScript.jetPackSound, transform.position, false);

				UseJetpackCharge();

				if(powerUpMenuScript != null){
					powerUpMenuScript.StartCoroutine(powerUpMenuScript.ImageCooldownCoroutine(powerUpMenuScript.jetpackCooldownImage, coolDownInSeconds));
				}

				if(!infiniteCharges){
					s_AnalyticsManager.analyticsManager.ConsumableSinkEvents(ConsumableSink.JetpackSink, 1);
				}
			}
		}
	}

	public void UseJetpackCharge()
	{
		// Only the saved charge count depends on these flags; OnJetpackUsed fires on every use.
		if(!debugMode || (debugMode && useChargesInDebugMode))
		{
			if(!infiniteCharges)
			{
				if(OnJetpackChargeUsed != null)
				{
					OnJetpackChargeUsed();
				}
				PlayerData.current.UseJetpackCharge();
				SaveLoadData.Save();
			}
		}
		if(OnJetpackUsed != null)
		{
			OnJetpackUsed();
		}
	}
	
	IEnumerator countCooldown(float time)
	{
		float timeLeft = time;
		while (timeLeft > 0)
		{
			yield return new WaitForEndOfFrame();
			// Time.deltaTime is scaled time, so the cooldown pauses while the time scale is zero;
			// with 6 seconds it clears after about 6 seconds of play.
			timeLeft -= Time.deltaTime;
		}
		onCooldown = false;
	}
}
