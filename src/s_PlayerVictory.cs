using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//Controls the player winning the level
//Handles firing events that are game specific. Uses GameController's game state changes for this
public class s_PlayerVictory : MonoBehaviour 
{
    public static s_PlayerVictory instance;

	/// <summary>
	/// The field is private and not serialized, so this 2.5 s delay is fixed in code.
	/// </summary>
	[Tooltip("The amount of time in seconds to wait until calling for GameController to change to winning gamestate.")]
	float timeToWait = 2.5f;

	//Events for winning
    public static event PlayerWin PlayerPassedLevelEvent;
    public delegate void PlayerWin();

	void Start()
	{
        instance = this;
	}

	//Called when the player has entered the 'win' blackhole
	public void PlayerPassedLevel()
	{
        //If the player has won, this event will be called. An example is for power ups
        if (PlayerPassedLevelEvent != null)
        {
            // Subscribers run before the win animation starts and before the state becomes
            // Finished.
            PlayerPassedLevelEvent();
        }

		StartCoroutine(CallForGameEnd());
	}

	//Corrutine controlling things, then calls for gamecontroller to change game state
	IEnumerator CallForGameEnd()
	{
		s_PlayerAnimation animS = s_PlayerGameObjectParts.instance.PlayerRenderer.GetComponent<s_PlayerAnimation>();

		animS.SetAnimatorTrigger("Win_Blackhole");
		yield return new WaitForSeconds (timeToWait);

        // The player stays in a changeable state during the delay. From here on, ChangePlayerState
        // is ignored.
        s_PlayerState.instance.ChangePlayerState(PlayerState.Finished); //Change the player state

        //Play a sound
        s_SoundScript s = s_SoundScript.instance;
        s.PlayLoadedSoundAtPosition(s.victorySound, transform.position, false);

        //Tell the game we've won
        s_GameController.gameControllerSingleton.ChangeGameState(GameState.PassedLevel);
	}
		
	
}
