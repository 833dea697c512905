/*
 * Completes its task object through the GameUI controller when a level is passed with no earlier
 * failure, and listens to state changes only while enabled.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

public class s_DoNotDieTask : MonoBehaviour {
    private bool hasDied = false;

    s_GameUIController gameUIScript;

    private void Start() {
        gameUIScript = GameObject.FindGameObjectWithTag("GameUI").GetComponent<s_GameUIController>();
    }

    private void OnEnable() {
        s_GameController.OnStateChange += OnGameStateChange;
    }

    private void OnDisable() {
        s_GameController.OnStateChange -= OnGameStateChange;
    }

    private void OnGameStateChange(GameState newState) {
        if (newState == GameState.FailedLevel) {
            // Never reset, so one failure blocks completion for the rest of this instance's life.
            hasDied = true;
        }

        if (newState == GameState.PassedLevel && !hasDied) {
            gameUIScript.SetAsCompleted(this.gameObject);
        }
    }
}
