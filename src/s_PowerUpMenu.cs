using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class s_PowerUpMenu : MonoBehaviour {
    /*
     * This script keeps track of what powerup you have equipped, and if you have the appropriate amount of powerups
     * This script works together with s_LevelSelection or tutorial script
     */

    public static s_PowerUpMenu instance;

    public bool isTutorial = false;                                  // Is this script called from the tutorial?

    public Toggle powerUpToggle;                                // The toggle of the power up menu
    private bool powerUpToggleOn;

    public Toggle jetpackToggle;                                // The toggle relating to the jetpack powerup
    public Toggle orbitToolToggle;                              // The toggle relating to the orb and sword

    public Image jetpackCooldownImage;
    public Image orbitToolCooldownImage;

    public TextMeshProUGUI jetpackAmountText;                   // The text relating to the amount of jetpack powerups the player has
    private int _jetpackAmount;
    public TextMeshProUGUI orbitToolAmountText;                 // The text relating to the amount of orbtool  powerups the player has
    private int _orbitToolAmount;

    public GameObject powerUpMenu;                              // The glow information about what is currently equipped
    public s_PlayerAction_PowerUps powerupScript;                     // Only used to initialize what is equipped - see ResetPowerups

    public bool readyToDisableOrbitButton = true;

    private void OnEnable() {
        s_GameController.OnStateChange += GameStateChanged;
        s_PlayerAction_PowerUps.OnPowerupUsed += UpdateTextAmounts;
        s_ShopController.updateUI += UpdateTextAmounts;
        s_PowerUp_OrbitTool.OnObrbitToolDisabled += UpdateTextAmounts;
        s_CheckpointManager.OnLoadCheckpoint += ResetCooldown;
    }

    private void OnDisable() {
        s_GameController.OnStateChange -= GameStateChanged;
        s_PlayerAction_PowerUps.OnPowerupUsed -= UpdateTextAmounts;
        s_ShopController.updateUI -= UpdateTextAmounts;
        s_PowerUp_OrbitTool.OnObrbitToolDisabled -= UpdateTextAmounts;
        s_CheckpointManager.OnLoadCheckpoint -= ResetCooldown;
    }

    private void Awake() {
        // Whichever instance's Awake runs last wins. Nothing checks for duplicates.
        instance = this;
    }

    // Use this for initialization
    void Start() {
        // Overwrites any powerupScript assigned in the Inspector.
        powerupScript = s_PlayerGameObjectParts.instance.playerPowerUpsParent.GetComponent<s_PlayerAction_PowerUps>();

        // Amounts and toggle interactability are set before any saved equip state is restored.
        UpdateTextAmounts();

        if (!isTutorial) {
            if (PlayerData.current.jetpackEquipped) {
                jetpackToggle.isOn = true;
                JetpackTogglePressed();
            }

            if (PlayerData.current.orbittoolEquipped) {
                orbitToolToggle.isOn = true;
                OrbitToolTogglePressed();
            }
        }


    }

    void ResetCooldown() {
        // Stops every coroutine on this component, so both cooldowns stop together. Each image is
        // reset to full and hidden.
        StopAllCoroutines();

        jetpackCooldownImage.fillAmount = 1;
        jetpackCooldownImage.gameObject.SetActive(false);

        orbitToolCooldownImage.fillAmount = 1;
        orbitToolCooldownImage.gameObject.SetActive(false);
    }

    public void TogglePowerUpMenu() {
        powerUpToggleOn = powerUpToggle.isOn;
        UpdateTextAmounts();
    }

    public void DisableButton() {
        powerUpToggle.gameObject.SetActive(false);
        PlayerData.current.powerUpButtonEnabled = false;
    }

    public void EnableButton() {
        powerUpToggle.gameObject.SetActive(true);
        PlayerData.current.powerUpButtonEnabled = true;
    }

    public void UpdateTextAmounts() {
        // Tutorial only
        if (isTutorial) {
            if(jetpackAmountText)
                jetpackAmountText.text = "Inf";
            if(orbitToolAmountText)
                orbitToolAmountText.text = "Inf";
            return;
        }

        _jetpackAmount = PlayerData.current.jetpackAmount;
        _orbitToolAmount = PlayerData.current.ghookAmount;
        if (jetpackAmountText)
            jetpackAmountText.text = _jetpackAmount.ToString();
        if (orbitToolAmountText)
            orbitToolAmountText.text = _orbitToolAmount.ToString();

        // In the tutorial, this method returns before reaching here, so the toggle states are left
        // unchanged.
        UpdateButtonInteractionState();
    }

    public void UpdateButtonInteractionState() {
        // Tutorial only
        if (isTutorial) {
            jetpackToggle.interactable = false;
            orbitToolToggle.interactable = false;
            return;
        }

        if (_jetpackAmount > 0)
            jetpackToggle.interactable = true;
        else {
            jetpackToggle.interactable = false;
            // Sets it to false. The player may end up buying some powerups. Then he wont have the powerup on after he comes back
            if (_jetpackAmount == 0)
                jetpackToggle.isOn = false;
        }
        if (_orbitToolAmount > 0)
            orbitToolToggle.interactable = true;
        else {
            orbitToolToggle.interactable = false;
            // Sets it to false. The player may end up buying some powerups. Then he wont have the powerup on after he comes back
            if (_orbitToolAmount == 0)
                orbitToolToggle.isOn = false;
        }
    }

    // Called on toggle change of jetpackToggle
    public void JetpackTogglePressed() {
        bool boolOfJetpackToggle = jetpackToggle.isOn;
        // Save to playerdata
        PlayerData.current.ChangeEquippedPowerUp("Jetpack", boolOfJetpackToggle);
        SaveLoadData.Save();

        if (boolOfJetpackToggle) {
            powerupScript.EquipPowerUp(powerupScript.jetpackPowerUp);
        }
        else {
            // Turning either toggle off unequips whatever is equipped, including the other
            // power-up.
            DisableAllPowerUps();
        }
    }

    public void OrbitToolTogglePressed() {
        bool boolOfGHookToggle = orbitToolToggle.isOn;
        // Save to playerdata
        PlayerData.current.ChangeEquippedPowerUp("Orbit", boolOfGHookToggle);
        SaveLoadData.Save();

        if (boolOfGHookToggle) {
            powerupScript.EquipPowerUp(powerupScript.gHookPowerUp);
        }
        else {
            DisableAllPowerUps();
        }
    }

    // Called when the equip buttons are pressed to disable the current powerup
    public void DisableAllPowerUps() {
        powerupScript.UseEmptyPowerUp();
    }

    public void GameStateChanged(GameState newState) {
        // These states hide the toggle and clear the flag; every other state shows it again.
        if(newState == GameState.FailedLevel || newState == GameState.PassedLevel || newState == GameState.PausedLevel) {
            DisableButton();
        }
        else {
            EnableButton();
        }
    }

    /// <summary>
    /// Drains the fill from 1 to 0 over cooldownTime seconds of fixed steps, skipping steps while
    /// timeScale is 0 so pausing freezes it. A 2 s cooldown with fixedDeltaTime 0.02 drains 0.01
    /// per step over 100 steps. A cooldown of zero or less shows the image and hides it again at
    /// once.
    /// </summary>
    public IEnumerator ImageCooldownCoroutine(Image img, float cooldownTime) {
        img.fillAmount = 1;
        img.gameObject.SetActive(true);

        float perTimeStep = Time.fixedDeltaTime / cooldownTime;
        while (cooldownTime > 0) {
            if (Time.timeScale != 0.0f) {
                img.fillAmount -= perTimeStep;
                cooldownTime = cooldownTime - Time.fixedDeltaTime;
            }
            yield return new WaitForFixedUpdate();
        }

        img.fillAmount = 1;
        img.gameObject.SetActive(false);
    }
}
