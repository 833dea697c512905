/*
 * Handles the player's death. KillPlayer records the cause, sets the player state to Dead and
 * raises PlayerDiedEvent; after timeToWait seconds, it switches the game to FailedLevel and plays
 * the failure sound. A checkpoint load stops that pending coroutine and resets the cause, so a
 * respawn inside the delay keeps the level from failing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class s_PlayerDeath : MonoBehaviour {

    public static s_PlayerDeath instance = null;
    public delegate void PlayerDeath(CauseOfDeath cause);
    public static event PlayerDeath PlayerDiedEvent;
    public CauseOfDeath currentCause;

    [Tooltip("The amount of time in seconds to wait until calling for GameController to change to failed gamestate.")]
    public float timeToWait = 3f;

    void Start() {
        instance = this;
    }

    void OnEnable () {
        s_CheckpointManager.OnAfterLoad += LoadCheckpoint;
    }
    void OnDisable () {
        s_CheckpointManager.OnAfterLoad -= LoadCheckpoint;
    }

    public void LoadCheckpoint () {
        // cancel any events that call the player should die
        StopAllCoroutines();
        currentCause = CauseOfDeath.None;
    }

    public void KillPlayer (CauseOfDeath cause) {
        currentCause = cause;
        s_PlayerState.instance.ChangePlayerState(PlayerState.Dead);

        if (PlayerDiedEvent != null) {
            PlayerDiedEvent(cause);
        }

        // For example, with timeToWait at 3, the level fails 3 seconds after death unless
        // OnAfterLoad fires first and stops the coroutine.
        StartCoroutine(CallForGameEnd(cause));

    }

    IEnumerator CallForGameEnd (CauseOfDeath cause) {
        yield return new WaitForSeconds(timeToWait);
        print("Calling GameController with deathstate " + cause + " after " + timeToWait + " seconds");

        
        s_GameController.gameControllerSingleton.ChangeGameState(GameState.FailedLevel);

        s_SoundScript s = s_SoundScript.instance;
        s.PlayLoadedSoundAtPosition(s.failureSound, transform.position, false);
       
    }

    public void CallDeathAnimation(CauseOfDeath cause) {
    }
}
