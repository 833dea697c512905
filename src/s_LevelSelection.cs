/*
 * Runs the level menu: it places the player on a planet of the selected chapter, moves the player
 * to a tapped planet, and opens and loads the chosen level. SetUp caches the camera script, player
 * animation and game controller, and the public entry points call it themselves so they work
 * before Start has run. Selection state is the selected planet, its s_MenuLevelPlanet script and
 * lastLevelToVisit, which is also written to the game controller and player data. allowMovement
 * blocks taps while MovePlayerToPlanet's transition runs. LoadLevel shows a loading screen, sets
 * the game state, raises OnLevelLoaded and loads the stored build index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class s_LevelSelection : MonoBehaviour
{
    public delegate void LevelSelectionEvent(int levelNumber);
    /// <summary>
    /// Raised by LoadLevel with the build index about to be loaded, before the scene load starts.
    /// </summary>
    public static event LevelSelectionEvent OnLevelLoaded;

    /// <summary>
    /// Assigned in Start.
    /// </summary>
    public static s_LevelSelection instance;

    public Transform playerTransform;

    public Transform selectedPlanet;
    public LayerMask planetLayerMask;

    private s_MenuLevelPlanet planetScript;
    private s_PanCamera panCameraScript;
    private s_PlayerMenuAnimation playerAnimationScript;

    public Transform selectedChapter;
    public s_Chapter chapterScript;
    public Transform chapterOne;
    public Transform chapterTwo;

    /// <summary>
    /// Replaced by the selected chapter's level list in FindLastLevelVisited and SwitchChapter.
    /// </summary>
    public List<Transform> planets;

    public List<Transform> chapterOnePlanets;
    public List<Transform> chapterTwoPlanets;

    public GameObject shopScreen;
    public GameObject gatchaScreen;
    public GameObject shopScreenPlayButton;
    public GameObject levelScreen;
    public s_LevelCanvasScript levelCanvasScript;
    public GameObject levelScreenPlayButton;

    public GameObject gameUI;
    public GameObject darkScreen;

    public GameObject transScreen;

    public GameObject uiButtons;


    /// <summary>
    /// False while MovePlayerToPlanet runs, so taps and further moves are ignored until it
    /// finishes.
    /// </summary>
    private bool allowMovement = true;

    public float timeToWaitBeforeMovingToNewPlanet;

    /// <summary>
    /// Build index of the scene LoadLevel loads; it is set only by OpenShopScreenBeforeLevel.
    /// </summary>
    private int loadedLevelBuildIndex;
    /// <summary>
    /// Holds a planet index from save data or UpdateLastLevelVisited, and the menu level number
    /// after OpenShopScreenBeforeLevel; LoadLevel only logs it.
    /// </summary>
    private int lastLevelToVisit;

    public GameObject loadingScreen;

    private s_GameController gameCont;
    private bool isSetUp;

    void Start()
    {
        instance = this;

        // SetUp may already have run through a public method called before Start.
        if(!isSetUp)
        {
            SetUp();
        }
        FindLastLevelVisited();
        // Runs after the player has been placed, so the camera centres on the restored position.
        panCameraScript.SetMenuCameraToPlayerPosition();
    }

    private void SetUp()
    {
        if (playerTransform == null)
        {
            playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        }
        panCameraScript = Camera.main.GetComponent<s_PanCamera>();
        playerAnimationScript = playerTransform.GetComponent<s_PlayerMenuAnimation>();
        gameCont = s_GameController.gameControllerSingleton;
        isSetUp = true;
    }

    /// <summary>
    /// Clamps the saved last-visited index into the chapter's planet list: with 5 planets, a saved
    /// 7 selects planets[4], and 0 or less selects planets[0].
    /// </summary>
    public void FindLastLevelVisited()
    {
        if(selectedChapter != null)
        {
            chapterScript = selectedChapter.GetComponent<s_Chapter>();

            planets = chapterScript.chapterLevels;

            lastLevelToVisit = PlayerData.current.lastLevelVisited;

            if (lastLevelToVisit < 1)
            {
                selectedPlanet = planets[0];
            }
            else if (lastLevelToVisit >= planets.Count)
            {
                selectedPlanet = planets[planets.Count - 1];
            }
            else
            {
                selectedPlanet = planets[lastLevelToVisit];
            }

            // A null entry in the chapter's list falls back to the first planet.
            if (selectedPlanet == null)
            {
                selectedPlanet = planets[0];
            }

            Vector3 v = selectedPlanet.position;

            // The player stands 1.15 units above the planet's centre at z -2; MovePlayerToPlanet
            // uses the same offset.
            playerTransform.position = new Vector3(v.x, v.y + 1.15f, -2);
            planetScript = selectedPlanet.GetComponent<s_MenuLevelPlanet>();
            planetScript.SetLevelPanelActive(true);
        }
        else
        {
            Debug.LogError("A default chapter has not been set!");
        }
    }

    public void CheckTapAreaForPlanet(Vector2 touchLocationOnScreen)
    {
        Vector3 tapLocationInWorld = Camera.main.ScreenToWorldPoint(touchLocationOnScreen);

        Collider2D col = Physics2D.OverlapPoint(tapLocationInWorld, planetLayerMask);

        // Taps are ignored while a move is in progress.
        if (allowMovement)
        {
            if (col != null)
            {
                if (col.tag == "LevelMenuPlanet")
                {
                    // Tapping the planet that is already selected does nothing.
                    if (col.transform != selectedPlanet)
                    {
                        panCameraScript.SetMenuCameraToPlayerPositionSlerp();
                        // The old panel is hidden and the tapped planet becomes selected even when
                        // it is locked; only an unlocked planet starts the move and updates the
                        // last-visited index.
                        planetScript.SetLevelPanelActive(false);
                        selectedPlanet = col.transform;

                        planetScript = selectedPlanet.GetComponent<s_MenuLevelPlanet>();

                        if (planetScript.isUnlocked)
                        {
                            StartCoroutine(MovePlayerToPlanet(selectedPlanet, timeToWaitBeforeMovingToNewPlanet));
                            // Level numbers start at 1 while the stored index starts at 0, so
                            // level 3 is stored as 2.
                            UpdateLastLevelVisited(planetScript.levelNumber - 1);
                        }
                        // Saves even when the tapped planet is locked.
                        SaveLoadData.Save();
                    }
                }
            }
        }
    }

    /// <summary>
    /// planetScript must already refer to the previously selected planet, as set by
    /// FindLastLevelVisited or an earlier selection.
    /// </summary>
    public void SelectPlanet(Transform newPlanet)
    {

        planetScript.SetLevelPanelActive(false);
        selectedPlanet = newPlanet;

        planetScript = selectedPlanet.GetComponent<s_MenuLevelPlanet>();

        if (planetScript.isUnlocked)
        {
            planetScript.SetLevelPanelActive(true);
            UpdateLastLevelVisited(planetScript.levelNumber - 1);
        }

        SaveLoadData.Save();
    }

    /// <summary>
    /// Does nothing if movement is already locked. Otherwise it shows the transition screen and
    /// waits timeToWait, then selects the planet and animates the player and camera. After 1.5 more
    /// seconds it unlocks movement and presses the planet's play button, unless the shop or gatcha
    /// screen is open.
    /// </summary>
    public IEnumerator MovePlayerToPlanet(Transform newPlanet, float timeToWait)
    {
        if (allowMovement)
        {
            transScreen.SetActive(true);
            allowMovement = false;

            yield return new WaitForSeconds(timeToWait);

            SelectPlanet(newPlanet);

            // Stored in a Vector2, so the z of -2 is dropped.
            Vector2 newLoc = new Vector3(newPlanet.transform.position.x, newPlanet.transform.position.y + 1.15f, -2f);

            playerAnimationScript.UpdateNewLocationInfo(newLoc);
            playerAnimationScript.StartTransitionAnimation();

            panCameraScript.SetMenuCameraToPlayerPositionSlerp();

            yield return new WaitForSeconds(1.5f);

            transScreen.SetActive(false);

            allowMovement = true;

            if (!shopScreen.activeInHierarchy && !gatchaScreen.activeInHierarchy)
            {
                planetScript.PlayButtonPressed();
            }
        }
    }

    /// <summary>
    /// Stores what LoadLevel needs: the build index to load and the menu level number, which also
    /// becomes the game controller's current level ID.
    /// </summary>
    public void OpenShopScreenBeforeLevel(int levelToLoadID, int levelNumberInLevelMenu)
    {
        if(!isSetUp)
        {
            SetUp();
        }
        levelScreen.SetActive(true);
        levelScreenPlayButton.SetActive(true);
        levelCanvasScript.SetUpLevelInfo(levelNumberInLevelMenu);

        gameCont.currentLevelID = levelNumberInLevelMenu;

        loadedLevelBuildIndex = levelToLoadID;

        lastLevelToVisit = levelNumberInLevelMenu;
    }

    /// <summary>
    /// Relies on OpenShopScreenBeforeLevel having set loadedLevelBuildIndex first.
    /// </summary>
    public void LoadLevel()
    {
        if (!isSetUp)
        {
            SetUp();
        }

        LoadingScreen();
        gameCont.ChangeGameState(GameState.PreparingGame);
        gameCont.allowStartZoom = true;

        Debug.Log("Loading level menu level " + lastLevelToVisit + ", build index" + loadedLevelBuildIndex);

        s_AnalyticsManager.analyticsManager.LevelStarted(loadedLevelBuildIndex);

        OnLevelLoaded(loadedLevelBuildIndex);

        SceneManager.LoadScene(loadedLevelBuildIndex);
    }

    public void UpdateLastLevelVisited(int n)
    {
        if (!isSetUp)
        {
            SetUp();
        }
        lastLevelToVisit = n;
        gameCont.lastVisitedLevel = n;
        PlayerData.current.SetLastLevelToVisit(n);
    }

    public void UpdateCurrentChapterNameInSave(string s)
    {
        PlayerData.current.SetCurrentChapter(s);
    }

    /// <summary>
    /// Only transforms tagged "Chapter" are accepted; the last-visited index is reset to 0 and the
    /// chapter name is saved, but the selected planet and player position are left unchanged.
    /// </summary>
    public void SwitchChapter(Transform chapterTransform)
    {
        if (chapterTransform.tag == "Chapter")
        {
            Debug.LogWarning("Changing chapter to " + chapterTransform.name);
            selectedChapter = chapterTransform;

            chapterScript = selectedChapter.GetComponent<s_Chapter>();

            planets = chapterScript.chapterLevels;

            UpdateLastLevelVisited(0);
            UpdateCurrentChapterNameInSave(chapterTransform.name);
        }
        else
        {
            Debug.LogError("Tried to switch chapter, but given transform was not a chapter transform!");
        }
    }

    public void OpenSkinMenu()
    {
        gameCont.OpenSkinMenu();
    }

    /// <summary>
    /// Instantiates a new copy of the loading screen each call, without keeping the reference.
    /// </summary>
    public void LoadingScreen()
    {
        GameObject loadScreen = Instantiate(loadingScreen);
    }
}
