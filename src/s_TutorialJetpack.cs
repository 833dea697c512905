/*
 * Runs the jetpack tutorial level. It resets the tutorial UI, swaps the real power-up GUI for the
 * tutorial menu when play starts, reveals the jump target once the jetpack is picked, and freezes
 * the game when the player enters the trigger area until ContinueTutorial resumes it. Game state
 * events drive the UI, and passing the level unlocks the jetpack the first time. tutorialSetUp
 * makes the automatic reset run only from whichever of Awake, Start or PreparingGame comes first.
 */
using UnityEngine;

public class s_TutorialJetpack : MonoBehaviour
{

	private bool tutorialSetUp;
	public GameObject targetArea;
	public GameObject darkScreen;
	public GameObject tutorialObjects;
	public GameObject jumpTarget;
	public GameObject transparentScreen;
	public GameObject tutorialUI;
	public GameObject guiPowerUpMenu;
	public GameObject guiPowerUpButton;
	public GameObject guiZoomButton;
	public GameObject tutorialPowerUpMenu;
	public UnityEngine.UI.Toggle powerUpToggle;
	public UnityEngine.UI.Toggle jetpackToggle;
	public UnityEngine.UI.Toggle orbitToolToggle;
	public Collider2D col;
	private s_OxygenMeter playerOxygenScript;

	// Tutorial specific objects:
	private bool tutorialActive;
	private bool preventControls = true;

	void Awake()
	{
		if (!tutorialSetUp)
		{
			SetTutorial();
		}
	}

	void Start()
	{
		// Needs an object tagged Player with an s_OxygenMeter; ContinueTutorial and the trigger
		// both use this reference.
		playerOxygenScript = GameObject.FindGameObjectWithTag("Player").GetComponent<s_OxygenMeter>();
		if (!tutorialSetUp)
		{
			SetTutorial();
		}
	}

	void OnEnable()
	{
		s_GameController.OnStateChange += OnStateChange;
	}
	void OnDisable()
	{
		s_GameController.OnStateChange -= OnStateChange;
	}

	void Update()
	{
		// Blocks input with the transparent screen while the player is off the ground, unless the
		// trigger has cleared preventControls.
		if (s_PlayerState.instance.currentState == PlayerState.Grounded)
		{
			transparentScreen.SetActive(false);
		}
		else if (preventControls)
		{
			transparentScreen.SetActive(true);
		}

		if (tutorialActive)
		{
			// Reapplied every frame while the tutorial is active, so ContinueTutorial must clear
			// tutorialActive before restoring the time scale.
			Time.timeScale = 0;
		}
	}

	void OnStateChange(GameState newState)
	{
		switch (newState)
		{
			case GameState.PreparingGame:
				if (!tutorialSetUp)
				{
					SetTutorial();
				}
				break;
			case GameState.PausedLevel:
				// Hide tutorial UI
				tutorialUI.SetActive(false);
				break;
			case GameState.PassedLevel:
				// Unlock powerup
				tutorialUI.SetActive(false);
				// Only the first pass unlocks, saves and reports the achievement; later passes
				// skip all three.
				if (!PlayerData.current.IsJetpackUnlocked())
				{
					PlayerData.current.UnlockJetpack();
					SaveLoadData.Save();
					if (s_AchiManager.achiManagerSingleton)
					{
						s_AchiManager.achiManagerSingleton.CompletePupUnlockAchi(PowerUpType.Jetpack);
					}
				}
				break;
			case GameState.FailedLevel:
				tutorialUI.SetActive(false);
				break;
			case GameState.PlayingLevel:
				tutorialUI.SetActive(true);
				guiPowerUpMenu.SetActive(false);
				guiPowerUpButton.SetActive(false);
				guiZoomButton.SetActive(false);
				powerUpToggle.gameObject.SetActive(true);
				tutorialPowerUpMenu.SetActive(true);
				break;
			default:
				break;
		}
	}

	//Reset tutorial
	public void SetTutorial()
	{
		guiPowerUpMenu.SetActive(false);
		guiPowerUpButton.SetActive(false);

		jetpackToggle.interactable = true;
		orbitToolToggle.interactable = false;
		orbitToolToggle.isOn = false;
		jetpackToggle.isOn = false;
		jumpTarget.SetActive(false);

		darkScreen.SetActive(true);
		tutorialObjects.SetActive(true);
		targetArea.SetActive(false);
		powerUpToggle.interactable = false;

		// Level menu related:
		guiZoomButton.SetActive(false);

		tutorialSetUp = true;
	}

	public void ContinueTutorial()
	{
		tutorialActive = false;
		playerOxygenScript.changeOxygen = true;
		Time.timeScale = 1;
		targetArea.SetActive(false);

		preventControls = true;
	}

	//After pop up is closed and powerup selected
	public void PowerUpSelected()
	{
		// Ignored outside PlayingLevel, so selecting the jetpack in other states leaves the dark
		// screen up.
		if (tutorialSetUp && s_GameController.gameControllerSingleton.currentGameState == GameState.PlayingLevel)
		{
			darkScreen.SetActive(false);
			tutorialObjects.SetActive(false);
			jumpTarget.SetActive(true);

			jetpackToggle.interactable = false;
		}
	}

	//OnTriggerEnter2D (PowerUpUseAreaReached)
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "Player")
		{
			playerOxygenScript.changeOxygen = false;

			preventControls = false;
			transparentScreen.SetActive(false);

			// Turning the collider off keeps the freeze from triggering again on later entries.
			col.enabled = false;
			jumpTarget.SetActive(false);
			targetArea.SetActive(true);

			tutorialActive = true;
		}

	}
}
