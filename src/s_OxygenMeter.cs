/*
 * Tracks the player's oxygen. It drains or refills the value in fixed steps on one coroutine,
 * mirrors it on a UI slider, switches animations and warning sounds at thresholds, and can kill
 * the player at the lower limit. StartOxygenRegen and StartOxygenDegen only set the direction
 * flag, and they start the coroutine only if none is marked active. The coroutine stops itself
 * when oxygen is full or the player dies. Checkpoint loads refill oxygen and level end stops the
 * coroutine.
 */
using UnityEngine;
using System.Collections;

public class s_OxygenMeter : MonoBehaviour {

	
	private s_PlayerAnimation animationScript;
	private PlayerState _currentPlayerState;
	private s_SoundScript audioScript;
	/// <summary>
	/// Each warning plays once per drain, and both are cleared only after oxygen is back at full.
	/// </summary>
	private bool playedHalfSound, playedOneFourthSound;
	private s_OxygenSliderScript oxSliderScript;
	private Coroutine oxygenRoutine;
	private bool restoreOxygen;
	private float amountPerTimeStep;
	private bool routineActive;
	
	public float currentOxygenAmount;
	public s_PlayerPhysicsAndCollisions physColScript;
	public float maxOxygenAmount = 100f;
	public float oxygenEndPoint = -0.3f;
	public float restoreAmount = 0.5f;
	public float lowOxygenAmount;
	private float lowerAmount= 0.05f;
	public bool runningOutOfOxygenFailsLevel = true;

	public bool changeOxygen;

	private void OnEnable()
	{
		s_GameController.OnStateChange += OnGameStateChange;
		// Removing before adding means the handler can never be subscribed twice.
		s_CheckpointManager.OnLoadCheckpoint -= ResetOxygen;
		s_CheckpointManager.OnLoadCheckpoint += ResetOxygen;
	}

	private void OnDisable()
	{
		s_GameController.OnStateChange -= OnGameStateChange;
		s_CheckpointManager.OnLoadCheckpoint -= ResetOxygen;
	}

	public void StartOxygenRegen()
	{
		// When oxygen is already full there is nothing to restore, so no routine is started.
		if(currentOxygenAmount != maxOxygenAmount)
		{
			restoreOxygen = true;
			if(!routineActive)
			{
				StartCoroutine(ChangeOxygenLevel());
			}
		}
	}

	public void StartOxygenDegen()
	{
		restoreOxygen = false;
		
		if(!routineActive)
		{
			StartCoroutine(ChangeOxygenLevel());
		}
	}

	void Start ()
	{
		currentOxygenAmount = maxOxygenAmount;
		audioScript = s_SoundScript.instance;
		animationScript = s_PlayerGameObjectParts.instance.PlayerRenderer.GetComponent<s_PlayerAnimation> ();
		
		oxSliderScript = GameObject.FindGameObjectWithTag("OxygenSlider").GetComponent<s_OxygenSliderScript>();
		oxSliderScript.oxygenSlider.maxValue = maxOxygenAmount;
		oxSliderScript.oxygenSlider.value = currentOxygenAmount;
	}
	

	private void OnGameStateChange(GameState newGameState)
	{
		switch (newGameState) 
		{
		case GameState.PassedLevel:
			// Unlike StopOxygenCoroutine, this leaves routineActive true, so the Start methods
			// won't launch a new routine until StopOxygenCoroutine runs, as it does in
			// ResetOxygen.
			StopAllCoroutines();
				break;
		case GameState.FailedLevel:
			StopAllCoroutines();
				break;
		}
	}
	
	IEnumerator ChangeOxygenLevel()
	{
		changeOxygen = true;
		routineActive = true;
		while(routineActive)
		{
			
			if(changeOxygen)
			{
				if (restoreOxygen)
				{
					currentOxygenAmount += restoreAmount;
					
				}
				else
				{
					//Lowers oxygen slower if below 1
					if(currentOxygenAmount < 1)
						currentOxygenAmount -= lowerAmount*0.9f;
					else
						currentOxygenAmount -= lowerAmount;
				}
				
				// With the defaults the value stays between -0.3 and 100. The slider only receives
				// values of 0 or more, so the last stretch below zero is never shown on it.
				currentOxygenAmount = Mathf.Clamp(currentOxygenAmount, oxygenEndPoint,maxOxygenAmount);
				if (currentOxygenAmount >= 0)
				{
					oxSliderScript.ChangeOxygenValue(currentOxygenAmount);
				}
				
				ChangeAnimation();
				
				// Half is tested first, so the quarter sound can only play after the half sound
				// has already played.
				if (currentOxygenAmount <= maxOxygenAmount /2 && !playedHalfSound)
				{
					audioScript.PlayAudioClip(audioScript.oxygenAtHalf,1);
					playedHalfSound = true;
					
				}
				else if (currentOxygenAmount <= maxOxygenAmount /4 && !playedOneFourthSound)
				{
					audioScript.PlayAudioClip(audioScript.oxygenAtOneFourth,1);
					playedOneFourthSound = true;
				}
				
				
				else if(currentOxygenAmount >= maxOxygenAmount)
				{
					if (playedOneFourthSound || playedHalfSound)
					{
						
						playedHalfSound = false;
						playedOneFourthSound = false;
					}
				}
				
				// When failing is disabled, the loop keeps running with oxygen held at the end
				// point.
				if (currentOxygenAmount <= oxygenEndPoint)
				{
					//Level failed
					if (runningOutOfOxygenFailsLevel && s_GameController.gameControllerSingleton.currentGameState != GameState.FailedLevel)
					{
						physColScript.canBeAffectedByGravityFields = false;
						s_PlayerDeath.instance.KillPlayer(CauseOfDeath.Oxygen);
						changeOxygen = false;
						StopOxygenCoroutine();
					}
				}
				else if(currentOxygenAmount == maxOxygenAmount)
				{
					changeOxygen = false;
					StopOxygenCoroutine();
				}
				
				
				
				
			}
			
			// The step delay reuses lowerAmount, so at the defaults each step waits at least 0.05
			// s. That drains about 1 unit per second and refills up to 10 per second.
			yield return new WaitForSeconds(lowerAmount);	
		}
		
	}
	
	void ResetOxygen()
	{
		physColScript.canBeAffectedByGravityFields = true;
		changeOxygen = false;
		StopOxygenCoroutine();
		currentOxygenAmount = maxOxygenAmount;
		oxSliderScript.ChangeOxygenValue(currentOxygenAmount);
	}
	
	void StopOxygenCoroutine()
	{
		StopAllCoroutines();
		routineActive = false;
	}
	
	void ChangeAnimation()
	{
		
		if (currentOxygenAmount < lowOxygenAmount && animationScript.CurrentAnimIsName("flying") )
		{
			animationScript.SetAnimatorTrigger("LowOxygen");
		}
		else if (currentOxygenAmount > lowOxygenAmount && animationScript.CurrentAnimIsName("low oxygen2"))
		{
			animationScript.SetAnimatorTrigger("NormalOxygen");
		}
		
	}
}
