/*
 * Runs the orbit tool tutorial level with two trigger stops. Each Player entry halts oxygen and
 * freezes time until ContinueTutorial, and the second stop also shows a button and text for
 * turning the orbit tool off. Game state events swap the tutorial menu in for the real power-up
 * GUI, and passing the level unlocks the orbit tool the first time. With no Awake, either Start or
 * a PreparingGame event performs the one-time SetTutorial reset.
 */
using UnityEngine;

public class s_TutorialOrbitTool : MonoBehaviour
{
	private bool tutorialSetUp;
	public GameObject targetArea;
	public GameObject disableOTButton;
	public GameObject darkScreen;
	public GameObject tutorialObjects;
	public GameObject jumpTarget;
	public GameObject transparentScreen;
	public GameObject tutorialUI;
	public GameObject guiPowerUpMenu;
	public GameObject guiPowerUpButton;
	public GameObject guiZoomButton;
	public GameObject tutorialPowerUpMenu;
	public BoxCollider2D firstCollider;
	public PolygonCollider2D secondCollider;
	public UnityEngine.UI.Toggle powerUpToggle;
	public UnityEngine.UI.Toggle jetpackToggle;
	public UnityEngine.UI.Toggle orbitToolToggle;
	public UnityEngine.UI.Text targetAreaText;
	public Collider2D col;

	// Count to set up second tutorial.
	private int counter;
	private s_OxygenMeter playerOxygenScript;

	// Tutorial specific objects:
	private bool tutorialActive;
	private bool preventControls = true;

	void Start()
	{
		// Throws if no object tagged Player exists; the oxygen meter found here is paused and
		// resumed at each stop.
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
		// Input is blocked only while flying or in space and preventControls is set; any other
		// state hides the blocker.
		if (s_PlayerState.instance.currentState == PlayerState.Flying || s_PlayerState.instance.currentState == PlayerState.InSpace)
		{
			if (preventControls)
			{
				transparentScreen.SetActive(true);
			}
		}
		else
		{
			transparentScreen.SetActive(false);
		}
		if (tutorialActive)
		{
			// Forced to zero each frame while active, so only ContinueTutorial, which clears the
			// flag first, resumes play.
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
				// Unlock, achievement and save happen only on the first pass.
				if (!PlayerData.current.IsOrbitToolUnlocked())
				{
					PlayerData.current.UnlockOrbitTool();
					if (s_AchiManager.achiManagerSingleton)
					{
						s_AchiManager.achiManagerSingleton.CompletePupUnlockAchi(PowerUpType.OrbitTool);
					}
					SaveLoadData.Save();
				}
				break;
			case GameState.FailedLevel:
				tutorialUI.SetActive(false);
				break;
			case GameState.PlayingLevel:
				tutorialUI.SetActive(true);
				powerUpToggle.gameObject.SetActive(true);
				tutorialPowerUpMenu.SetActive(true);
				guiPowerUpMenu.SetActive(false);
				guiPowerUpButton.SetActive(false);
				guiZoomButton.SetActive(false);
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

		orbitToolToggle.interactable = true;
		jetpackToggle.interactable = false;
		jetpackToggle.isOn = false;
		orbitToolToggle.isOn = false;

		jumpTarget.SetActive(false);

		darkScreen.SetActive(true);
		tutorialObjects.SetActive(true);
		targetArea.SetActive(false);
		disableOTButton.SetActive(false);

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
		// Also hides the deactivate button shown at the second stop.
		disableOTButton.SetActive(false);

		preventControls = true;
	}

	//After pop up is closed and powerup selected
	public void PowerUpSelected()
	{
		// Only acts during PlayingLevel, once the tutorial has been set up.
		if (tutorialSetUp && s_GameController.gameControllerSingleton.currentGameState == GameState.PlayingLevel)
		{
			darkScreen.SetActive(false);
			tutorialObjects.SetActive(false);
			jumpTarget.SetActive(true);

			orbitToolToggle.interactable = false;
		}
	}

	//PowerUpUseAreaReached
	private void PowerUpUseAreaReached()
	{
		// Turning the first collider off on entry keeps the first area from firing again.
		firstCollider.enabled = false;
		playerOxygenScript.changeOxygen = false;
		tutorialActive = true;
		// Counts stops: 1 after the first area, 2 after the second; only exactly 2 switches to the
		// deactivate step, so a third entry adds nothing extra.
		counter++;

		preventControls = false;
		transparentScreen.SetActive(false);

		jumpTarget.SetActive(false);
		targetArea.SetActive(true);

		if (counter == 2) // If both colliders have been activated
		{
			secondCollider.enabled = false;
			disableOTButton.SetActive(true);
			targetAreaText.text = "Tap anywhere to deactivate orbittool";
		}

	}

	void OnTriggerEnter2D(Collider2D other)
	{
		Debug.Log("OnTriggerEnter2D");
		if (other.gameObject.tag == "Player")
		{
			PowerUpUseAreaReached();
		}
	}
}
