/*
 * Holds the equipped power-up and fires it on request. Both activate methods look up an
 * IAbstractPowerup component on chosenPowerUp and call it, with or without a direction, between
 * the OnPowerUpBeforeUsed and OnPowerupUsed events. Equipping only swaps which GameObject is
 * chosen, and emptyPowerUp fills the slot when no real power-up is wanted.
 */
using UnityEngine;

public class s_PlayerAction_PowerUps : MonoBehaviour {

    public static s_PlayerAction_PowerUps instance = null;

    public delegate void PowerUpAction();
    public static event PowerUpAction OnPowerUpBeforeUsed;
    public static event PowerUpAction OnPowerupUsed;

    public GameObject emptyPowerUp;

    [Header("Available PowerUps")]
    public GameObject jetpackPowerUp;
    public GameObject gHookPowerUp;
    public GameObject thirdPowerUp;
    public GameObject scrapMagnetPowerUp;

    [Header("Equipped")]
    public GameObject chosenPowerUp;

	// Use this for initialization
    void Start () {
        // Set in Start rather than Awake, so a script reading instance in its own Awake may find
        // it still null.
        instance = this;
	}

    public void ActivateChosenPowerUp () {
        if (chosenPowerUp != null)
        {
            if (OnPowerUpBeforeUsed != null) {
                OnPowerUpBeforeUsed();
            }


            // chosenPowerUp, including emptyPowerUp when that is equipped, must carry a component
            // implementing IAbstractPowerup for this call to work.
            IAbstractPowerup script = chosenPowerUp.GetComponent<IAbstractPowerup>();
            script.ActivatePowerUp();


            if (OnPowerupUsed != null) {
                OnPowerupUsed();
            }
        }
    }

    public void ActivateChosenPowerUp(Vector2 dir) {
        if (chosenPowerUp != null)
        {
            if (OnPowerUpBeforeUsed != null) {
                OnPowerUpBeforeUsed();
            }

            IAbstractPowerup script = chosenPowerUp.GetComponent<IAbstractPowerup>();
            script.ActivatePowerUp(dir);


            if (OnPowerupUsed != null) {
                OnPowerupUsed();
            }
        }
    }

    public void EquipPowerUp(GameObject powerUp) {
        chosenPowerUp = powerUp;
    }

    public void UseEmptyPowerUp() {
        chosenPowerUp = emptyPowerUp;
    }
}
