using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the oxygen bar in while oxygen is below max and out at max. It is hidden at once when the
/// player finishes or dies.
/// </summary>
public class s_OxygenSliderScript : MonoBehaviour {

    public Slider oxygenSlider;                 // The oxygen slider UI element
    public CanvasGroup canvasGroup;             // The canvas group of the UI slider to easily set a transparency

    public float enableSpeed;                   // How fast the slider appears
    public float disableSpeed;                  // How fast the slider disappears

    private bool makingInvisible;
    private bool makingVisible;

    private float currentAlphaValue;            

    Coroutine lastCoroutine = null;

    private void OnEnable() {
        s_PlayerState.PlayerStateChanged += OnPlayerStateChange;
    }

    private void OnDisable() {
        s_PlayerState.PlayerStateChanged -= OnPlayerStateChange;
    }

    void OnGameStateChange(GameState newGameState) {
        switch (newGameState) {
            case GameState.PassedLevel:
                StopAllCoroutines();
                canvasGroup.alpha = 0;
                break;
            case GameState.FailedLevel:
                StopAllCoroutines();
                canvasGroup.alpha = 0;
                break;
        }
    }

    void OnPlayerStateChange(PlayerState newPlayerState) {
        switch (newPlayerState) {
            case PlayerState.Finished:
                StopAllCoroutines();
                canvasGroup.alpha = 0;
                break;
            case PlayerState.Dead:
                StopAllCoroutines();
                canvasGroup.alpha = 0;
                break;
        }
    }

    public void ChangeOxygenValue(float oxygenValue) {
        // Make sure the value is not above the max value of the slider
        if (oxygenValue > oxygenSlider.maxValue)
            oxygenValue = oxygenSlider.maxValue;

        oxygenSlider.value = oxygenValue;

        // If the oxygen is max, set the alpha to 0
        if (oxygenValue == oxygenSlider.maxValue) {
            makingVisible = false;
            if (lastCoroutine != null) {
                StopCoroutine(lastCoroutine);
            }
            // Fades out only if some of the bar is visible; otherwise it snaps to fully
            // transparent.
            if (currentAlphaValue > 0)
                lastCoroutine = StartCoroutine(ChangeSliderToTransparent());
            else {
                currentAlphaValue = 0;
                canvasGroup.alpha = currentAlphaValue;
            }
        }
        // If it isnt already, set the alpha val to visible
        else {
            // There is no fade-in while the player is in Flying. The makingVisible check
            // keeps repeated calls during a fade from restarting it.
            if (s_PlayerState.instance.currentState != PlayerState.Flying && currentAlphaValue < 1f && !makingVisible) {
                if (lastCoroutine != null) {
                    StopCoroutine(lastCoroutine);
                }
                lastCoroutine = StartCoroutine(ChangeSliderToVisible());
            }
        }
    }

    public IEnumerator ChangeSliderToVisible() {
        makingVisible = true;
        while (makingVisible) {
            // Each step adds enableSpeed times fixedDeltaTime but waits at least a frame, so the
            // fade length follows the frame rate. With enableSpeed 5 and fixedDeltaTime 0.02, each
            // step adds 0.1, taking 10 steps.
            currentAlphaValue += enableSpeed * Time.fixedDeltaTime;
            if (currentAlphaValue >= 1f)
                currentAlphaValue = 1f;
            canvasGroup.alpha = currentAlphaValue;
            // The exact comparison works because the value was just clamped to exactly 1.
            if (currentAlphaValue == 1f)
                makingVisible = false;
            yield return new WaitForSeconds(0.01f);
        }
    }

    public IEnumerator ChangeSliderToTransparent() {
        makingInvisible = true;
        while (makingInvisible) {
            currentAlphaValue -= disableSpeed * Time.fixedDeltaTime;
            if (currentAlphaValue <= 0.0f)
                currentAlphaValue = 0.0f;
            canvasGroup.alpha = currentAlphaValue;
            if (currentAlphaValue == 0.0f)
                makingInvisible = false;
            yield return new WaitForSeconds(0.01f);
        }
    }

}
