/*
 * Marks its task object complete through the GameUI controller on every PassedLevel state, and
 * subscribes to s_GameController.OnStateChange only while enabled.
 */
using UnityEngine;

public class s_FinishLevelTask : MonoBehaviour {
    s_GameUIController gameUIScript;
    private void Start() {
        // The UI controller is found once, in Start, by the GameUI tag.
        gameUIScript = GameObject.FindGameObjectWithTag("GameUI").GetComponent<s_GameUIController>();
    }
    private void OnEnable() {
        s_GameController.OnStateChange += OnStateChange;
    }

    private void OnDisable() {
        s_GameController.OnStateChange -= OnStateChange;
    }

    private void OnStateChange(GameState newState) {
        if (newState == GameState.PassedLevel) {
            gameUIScript.SetAsCompleted(this.gameObject);
        }
    }
}
