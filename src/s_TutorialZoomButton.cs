using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class handles the tutorial of how the minimap and zoom button works in level start menu.
/// </summary>
public class s_TutorialZoomButton : MonoBehaviour
{
	/// <summary>
	/// Is tutorial activated.
	/// </summary>
	public bool tutorialActive;

	/// <summary>
	/// The main tutorial canvas.
	/// </summary>
	public GameObject tutorialUI;

	/// <summary>
	/// The dark screen image used in tutorial.
	/// </summary>
	public GameObject darkScreen;

	/// <summary>
	/// The real gui zoom-button.
	/// </summary>
	public GameObject guiZoomButton;

	/// <summary>
	/// The tutorial zoom button. Only has panCamActiveButton script.
	/// </summary>
	public GameObject tutorialZoomButton;

	/// <summary>
	/// The zoom button info text.
	/// </summary>
	public Text zoomButtonInfoText;

	/// <summary>
	/// How many times the player has pressed continue.
	/// </summary>
	private int phase = 0;

	/// <summary>
	/// Event emitted when tutorial is complete.
	/// </summary>
	public static event ZoomTutorialDelegate onZoomTutorialComplete;
	public delegate void ZoomTutorialDelegate();

	/// <summary>
	/// Subscribe to onStartTutorialEvent.
	/// </summary>
	void OnEnable()
	{
		s_TutorialEvent.onStartTutorialEvent += StartTutorial;
	}

	/// <summary>
	/// Unsubscribe from onStartTutorialEvent.
	/// </summary>
	void OnDisable()
	{
		s_TutorialEvent.onStartTutorialEvent -= StartTutorial;
	}

	/// <summary>
	/// To unsure that the game stops before tutorial begins.
	/// </summary>
	IEnumerator stopGame()
	{
		// WaitForSeconds runs on scaled time, so this wait takes place before phase one sets
		// timeScale to 0.
		yield return new WaitForSeconds(0.1f);
		ContinueTutorial();
	}

	/// <summary>
	/// Start first phase of the tutorial.
	/// </summary>
	void TutorialPhaseOne()
	{
		Time.timeScale = 0;
		darkScreen.SetActive(true);
		zoomButtonInfoText.text = "Show whole level!";
		zoomButtonInfoText.gameObject.SetActive(true);
	}

	/// <summary>
	/// Check if tutorial is active and should start.
	/// </summary>
	/// <param name="tutorialScript">Tutorial script containing what type of tutorial to
	/// start.</param>
	public void StartTutorial(s_TutorialEvent tutorialScript)
	{
		// The event is shared, so the zoom tutorial reacts only to events of its own type.
		if (tutorialScript.tutorialType == TutorialEventType.ZoomTutorial)
		{
			tutorialUI.SetActive(true);
			guiZoomButton.SetActive(false);
			StartCoroutine(stopGame());
		}
	}

	/// <summary>
	/// User pressed continue. Decide what to do.
	/// </summary>
	public void ContinueTutorial()
	{
		// Each press moves one phase forward: 1 shows the whole level, 2 shows the player, 3 ends.
		// Presses after that do nothing.
		phase++;
		if (phase == 1)
		{
			TutorialPhaseOne();
		}
		else if (phase == 2)
		{
			TutorialPhaseTwo();
		}
		else if (phase == 3)
		{
			EndTutorial();
		}
	}

	/// <summary>
	/// Start second tutorial phase.
	/// </summary>
	void TutorialPhaseTwo()
	{
		Time.timeScale = 0;
		// Remove grey screen
		darkScreen.GetComponent<Image>().color = new Color(0, 0, 0, 0);
		zoomButtonInfoText.text = "Show player!";
	}

	/// <summary>
	/// Enable real zoom button, remove tutorial gameobjects.
	/// </summary>
	void EndTutorial()
	{
		Time.timeScale = 1;
		zoomButtonInfoText.gameObject.SetActive(false);
		darkScreen.SetActive(false);
		guiZoomButton.SetActive(true);
		tutorialZoomButton.SetActive(false);
		tutorialUI.SetActive(false);

		// Raised with no null check, so at least one subscriber must be attached when the tutorial
		// ends.
		onZoomTutorialComplete();
	}
}
