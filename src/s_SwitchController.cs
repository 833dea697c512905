/*
 * A switch that the player triggers. It fires its event objects, raises the static
 * OnSwitchActivated event, toggles isActive, and colours its particles to show mode and state.
 * Single-use switches fire once. Multi-use switches toggle on each entry, and those set to
 * deactivate fire again by themselves after a countdown. State and activation count are staged,
 * committed and restored through the checkpoint manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class s_SwitchController : MonoBehaviour
{
    public ParticleSystem ps;

	public bool isActive;

	[Header("Events")]
	public List<GameObject> events;
	public int activationTimes;
	public bool canBeActivatedMultipleTimes;

	[Header("Deactivation")]
	public float timeBeforeDeactivation = 3;
	public bool deactivates;
	/// <summary>
	/// These are the seconds left in a running deactivation countdown. A multi-use switch ignores
	/// the player while this is above zero.
	/// </summary>
	public float currentTime;
    bool allowTriggerEnter = true;
    
	[Header("Colors")]
	public Color disabledColor;
	public Color multiuseOnColor;
	public Color multiuseOffColor;
	public Color singleUseColor;

	private s_SoundScript soundScript;

    bool nextSavedState;
    int nextSavedActivationTimes;
    bool savedState;
    int savedActivationTimes;
    bool loadedSave;

    public delegate void SwitchDelegateEvent();
    public static event SwitchDelegateEvent OnSwitchActivated;

    void Start ()
	{
        if(deactivates)
        {
            ChangeParticleColor(Color.yellow);
        }

        // This check runs after deactivates, so a single-use switch shows singleUseColor even when
        // deactivates is set.
        if(!canBeActivatedMultipleTimes)
        {
            ChangeParticleColor(singleUseColor);
        }

		currentTime = 0;
		soundScript = s_SoundScript.instance;
	}

    void OnEnable()
    {
        s_CheckpointManager.OnSetCheckpoint -= SetCheckpoint;
        s_CheckpointManager.OnSaveCheckpoint -= SaveCheckpoint;
        s_CheckpointManager.OnLoadCheckpoint -= LoadCheckpoint;

        s_CheckpointManager.OnSetCheckpoint += SetCheckpoint;
        s_CheckpointManager.OnSaveCheckpoint += SaveCheckpoint;
        s_CheckpointManager.OnLoadCheckpoint += LoadCheckpoint;

        s_CheckpointManager.OnAfterLoad -= AllowTriggerEnter;
        s_CheckpointManager.OnAfterLoad += AllowTriggerEnter;
    }

    void OnDisable()
    {
        s_CheckpointManager.OnSetCheckpoint -= SetCheckpoint;
        s_CheckpointManager.OnSaveCheckpoint -= SaveCheckpoint;
        s_CheckpointManager.OnLoadCheckpoint -= LoadCheckpoint;

        s_CheckpointManager.OnAfterLoad -= AllowTriggerEnter;
    }

    public void SetCheckpoint()
    {
        nextSavedState = isActive;
        nextSavedActivationTimes = activationTimes;
    }

    public void SaveCheckpoint()
    {
        savedState = nextSavedState;
        savedActivationTimes = nextSavedActivationTimes;
    }

    public void LoadCheckpoint()
    {
        // Blocks OnTriggerEnter2D so that a player restored onto the switch does not set it off.
        // AllowTriggerEnter lifts the block 0.1 real seconds after OnAfterLoad.
        allowTriggerEnter = false;
        // The count is restored as well, so a single-use switch that fired after the checkpoint
        // can fire again.
        activationTimes = savedActivationTimes;

        if (isActive != savedState)
        {
            isActive = savedState;
            // A running deactivation countdown would flip the restored state back, so it is
            // dropped; OnAfterLoad starts the trigger delay again.
            StopAllCoroutines();
            currentTime = 0;

            if (canBeActivatedMultipleTimes == false)
            {
                if (savedState == false)
                {
                    ChangeParticleColor(singleUseColor);
                }
                else
                {
                    ChangeParticleColor(disabledColor);
                }
            }
            else
            {
                if (savedState == true)
                {
                    ChangeParticleColor(multiuseOnColor);
                }
                else
                {
                    ChangeParticleColor(multiuseOffColor);
                }
            }
        }
    }

    IEnumerator AllowTriggerEnterCoroutine()
    {
        yield return new WaitForSecondsRealtime(0.1f);
        allowTriggerEnter = true;
    }

    void AllowTriggerEnter()
    {
        StartCoroutine(AllowTriggerEnterCoroutine());
    }

    void ChangeParticleColor(Color c)
	{
        ps.Stop();
		ps.startColor = c;
        ps.Play();
	}

	void OnTriggerEnter2D(Collider2D col)
	{
        if (col.tag == "Player" && allowTriggerEnter)
        {
            soundScript.PlayLoadedSoundAtPosition(soundScript.hologramSwitchSound, transform.position);
            ActivateSwitch();
        }
    }

	void ActivateSwitch()
	{
		// A single-use switch fires only while activationTimes is below 1, which means only on its
		// first activation.
		if(canBeActivatedMultipleTimes == false & (activationTimes < 1))
		{
			ChangeParticleColor(disabledColor);
			TriggerEvents();
		}

		if(canBeActivatedMultipleTimes == true && currentTime <= 0)
		{
			if(isActive == true )
			{
				if(deactivates == true)
				{
					ChangeParticleColor(Color.yellow);
				}
				else
				{
					ChangeParticleColor (multiuseOffColor);
				}
			}
			else
			{
				ChangeParticleColor(multiuseOnColor);
			}


			TriggerEvents();

			if(deactivates == true)
			{
				// When the countdown ends it calls TriggerEvents again, which toggles the events
				// and isActive back.
				currentTime = timeBeforeDeactivation;
				StartCoroutine(Deactivate());
			}
		}
	}

	IEnumerator Deactivate()
	{

		while(currentTime > 0)
		{
			
			// Color.Lerp clamps t to the range 0 to 1. With timeBeforeDeactivation set to 3, the
			// particles stay green for two seconds and then fade to yellow as currentTime falls to
			// 0.
			Color color = Color.Lerp(Color.yellow, Color.green, currentTime);

			ChangeParticleColor(color);

			currentTime -= Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}

		TriggerEvents();

	}
		

	public void TriggerEvents()
	{

        if (OnSwitchActivated != null)
        {
            OnSwitchActivated();
        }

		// The count goes up on every firing, including the automatic firing after a countdown.
		activationTimes = activationTimes + 1;

		for (int i = 0; i < events.Count; i++)
		{
			// Every object in events must have an s_EventObjectController, because the lookup
			// result is used without a check.
			events[i].GetComponent<s_EventObjectController>().TriggerEvent();
		}

		isActive = !isActive;
		
	}
}
