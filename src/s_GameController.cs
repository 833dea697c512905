using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The persistent game controller. It lives in the menu scene (build index 0), survives scene loads
/// and keeps the only copy: a copy that wakes when the menu loads again destroys itself. It loads
/// the save in Awake, keeps the game state and raises OnStateChange on every change, counts the
/// jumps of the current level and records a passed level in the save.
/// </summary>
public class s_GameController : MonoBehaviour
{
    public static s_GameController gameControllerSingleton;

    public static event Action<GameState> OnStateChange;
    public static event Action OnMenuLoad;

    public GameState currentGameState = GameState.Menu;

    [Header("Level")]
    // Menu level number of the level being played, set when a level is chosen in the menu.
    public int currentLevelID;
    // Zero-based index of the last menu planet visited; the saved copy is PlayerData.lastLevelVisited.
    public int lastVisitedLevel;
    // Jumps made in the current level, reset when a level starts.
    public int jumpCount;
    public bool allowStartZoom;
    public bool debugMode;

    [Header("Panels")]
    // These are kept in this object's hierarchy, so they survive scene loads with the controller.
    public GameObject loadingScreen;
    public GameObject skinMenu;
    public GameObject chapterOneEnd;

    /// <summary>
    /// Must wake before any script that reads PlayerData.current in its own Awake (s_AdManager).
    /// </summary>
    void Awake()
    {
        if (gameControllerSingleton != null && gameControllerSingleton != this)
        {
            // The menu scene loaded again. A new player only leaves the menu for the intro, so
            // coming back means the intro has been watched.
            PlayerData.current.SetPlayerWatchedIntro();
            SaveLoadData.Save();
            Destroy(gameObject);
            return;
        }
        gameControllerSingleton = this;
        DontDestroyOnLoad(gameObject);

        // A new player keeps the fresh data; Load replaces it when a save file exists.
        PlayerData.current = new PlayerData();
        SaveLoadData.Load();
    }

    void OnEnable()
    {
        s_PlayerAction_Jump.PlayerJumped += PlayerJumped;
    }

    void OnDisable()
    {
        s_PlayerAction_Jump.PlayerJumped -= PlayerJumped;
    }

    void PlayerJumped()
    {
        jumpCount++;
    }

    public GameState CurrentGameState()
    {
        return currentGameState;
    }

    public void ChangeGameState(GameState newState)
    {
        currentGameState = newState;

        // A level starts from the menu with PreparingGame.
        if (newState == GameState.PreparingGame)
        {
            jumpCount = 0;
        }

        if (OnStateChange != null)
        {
            OnStateChange(newState);
        }

        // Recorded after the listeners ran, so the records they set on the level are saved too.
        if (newState == GameState.PassedLevel)
        {
            if (currentLevelID > PlayerData.current.GetHighestLevelPassed())
            {
                PlayerData.current.SetHighestLevelPassed(currentLevelID);
                // A level passed for the first time is progress for the achievements.
                if (s_AchiManager.achiManagerSingleton)
                {
                    s_AchiManager.achiManagerSingleton.LevelCompleted();
                }
            }
            SaveLoadData.Save();
        }
    }

    public void LoadMainMenu()
    {
        // Menu lets the level bank its scrap before the level scene goes.
        ChangeGameState(GameState.Menu);
        skinMenu.SetActive(false);
        if (OnMenuLoad != null)
        {
            OnMenuLoad();
        }
        SceneManager.LoadScene(0);
    }

    public void LoadIntroScene()
    {
        SceneManager.LoadScene("IntroScene");
    }

    public void LoadingScreen()
    {
        loadingScreen.SetActive(true);
    }

    public void CloseLoadingScreen()
    {
        loadingScreen.SetActive(false);
    }

    public void OpenSkinMenu()
    {
        skinMenu.SetActive(true);
    }

    public void ShowChapterOneEnd()
    {
        chapterOneEnd.SetActive(true);
    }
}
