/*
 * Shows the welcome panel at scene start only while the saved highest passed level is zero;
 * OnClick hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class s_BetaWelcomeScreen : MonoBehaviour
{
	/// <summary>
	/// GameObject needed in the canvas.
	/// </summary>
	public GameObject betaWelcome;

	void Start()
	{
		if (PlayerData.current.highestLevelPassed == 0)
		{
			betaWelcome.SetActive(true);
		}
		else
		{
			betaWelcome.SetActive(false);
		}
	}

	public void OnClick()
	{
		betaWelcome.SetActive(false);
	}

}
