using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


/// <summary>
/// This class is a dont class. It contains unorganized mess.
/// This class contains some cheats for the game.
/// </summary>
public class s_Cheats : MonoBehaviour
{

	/// <summary>
	/// Are cheats sending rewards enabled.
	/// </summary>
	public bool devCheatsEnabled = false;

	/// <summary>
	/// How many times user has needed to press the debug button.
	/// </summary>
	private int phase = 0;

	/// <summary>
	/// Is debug window activated. Hard to get to true.
	/// </summary>
	private bool debugMode = false;
	private bool debugBool = false;
	[Header("Debug window")]
	public GameObject debugWindow;
	public Toggle cheatToggle;
	public Toggle debugToggle;
	private string debugKey = "debug";

	void Start()
	{
		SetDebugValues();
	}

	void Update()
	{
		// User pressed skip to next level.
		if (Input.GetKeyDown(KeyCode.RightArrow))
		{
			// Right arrow skips one level only when cheats are on; the save is written after the
			// scene reload is requested.
			if (!devCheatsEnabled) return;

			print("Opening level " + (PlayerData.current.GetHighestLevelPassed() + 1));
			PlayerData.current.SetHighestLevelPassed(PlayerData.current.GetHighestLevelPassed() + 1);
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
			SaveLoadData.Save();
		}
	}

	/// <summary>
	/// User pressed money cheat button.
	/// </summary>
	public void LoadsaMoney()
	{
		if (!devCheatsEnabled) return;
		print("Loadsa-Moneyyy!!!");
		// Grants 1000 scrap and 100 premium currency per press.
		PlayerData.current.AddScrapPoints(1000);
		PlayerData.current.AddPremiumCurrency(100);
		// Temp feature while waiting for gui
		SaveLoadData.Save();
	}

	/// <summary>
	/// Unlock all powerups and give highest level possible to player.
	/// </summary>
	public void MasterOfTheUniverse()
	{
		if (!devCheatsEnabled) return;

		print("All your base are belong to us!");
		// Powerup unlocks:
		PlayerData.current.UnlockJetpack();
		PlayerData.current.UnlockOrbitTool();

		// Levels unlocked:
		PlayerData.current.SetHighestLevelPassed(999);
		PlayerData.current.SetHighestLevelBought(999);

		SaveLoadData.Save();
		// Reload menu screen
		s_GameController.gameControllerSingleton.LoadMainMenu();
	}

	/// <summary>
	/// Clear all PlayerData. To be used to reset the game to new state.
	/// </summary>
	public void ResetSaveData()
	{
		SaveLoadData.ResetAllData();
		s_GameController.gameControllerSingleton.LoadIntroScene();
	}

	public void OpenSkinMenu()
	{
		SceneManager.LoadScene("skinitesti");
	}

	/// <summary>
	/// User is trying to open debug window. Check if its the right time.
	/// If success save to obscured prefs.
	/// </summary>
	public void OpenSesame()
	{
		// Do click tracker
		if (!debugMode)
		{
			phase++;
			// Three presses unlock debug mode and persist it; once unlocked, any later press opens
			// the window.
			if (phase >= 3)
			{
				debugMode = true;
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(debugKey + "debugMode", debugMode);
			}
		}
		// Its second time
		else
		{
			SetDebugWindow();
			debugWindow.SetActive(true);
		}
	}

	public void SetDebugWindow()
	{
		cheatToggle.isOn = devCheatsEnabled;
		debugToggle.isOn = debugMode;
	}

	/// <summary>
	/// Toggle cheats weather to send rewards or not.
	/// </summary>
	public void ToggleCheats()
	{
		Debug.Log("ToggleCheats");
		devCheatsEnabled = !devCheatsEnabled;
		cheatToggle.isOn = devCheatsEnabled;
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(debugKey + "devCheatsEnabled", devCheatsEnabled);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();

	}

	/// <summary>
	/// Toggle debug mode. E.g. Redraw orbittool drawings.
	/// </summary>
	public void ToggleDebugMode()
	{
		Debug.Log("ToggleDebugMode");
		debugMode = !debugMode;
		s_GameController.gameControllerSingleton.debugMode = debugMode;
		debugToggle.isOn = debugMode;
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(debugKey + "debugMode", debugMode);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
	}

	/// <summary>
	/// Try to load debug values from obscuredPrefs.
	/// If not found create and set false on all.
	/// </summary>
	public void SetDebugValues()
	{
		// The bare debugKey marks that the values were created before; on the first run all three
		// are written as false.
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(debugKey))
		{
			debugMode = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool(debugKey + "debugMode");
			// Needs the game controller singleton to exist before this Start runs.
			s_GameController.gameControllerSingleton.debugMode = debugMode;
			devCheatsEnabled = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool(debugKey + "devCheatsEnabled");
			debugBool = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool(debugKey);
		}
		else
		{
			debugBool = false;
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(debugKey, debugBool);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(debugKey + "devCheatsEnabled", false);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(debugKey + "debugMode", false);
		}
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
	}
}
