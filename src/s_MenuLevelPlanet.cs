using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// One planet on the level-select map. Its saved progress decides whether it shows as locked,
/// buyable or unlocked, and it draws the path line toward nextPlanet with the required
/// LineRenderer.
/// </summary>
[RequireComponent(typeof(LineRenderer))]
public class s_MenuLevelPlanet : MonoBehaviour {

    s_LevelSelection levelSelectionScript;                     // Needed to set the selected planet in levelSelection

    [Header("Level settings")]
    public LevelIndex level;                                   // Scene the game should play with this planet
    public string[] tasks = new string[3];
    public Level thisLevel;
    public string levelName;
    
    public int levelNumber;                                    // The number of the level. This number is used for level unlocks

    private int lastLevelToUnlock;                             // The number of the next level, unlocking the level after new planet animation

    public int scrapAmount;                                    // The amount of scrap needed to unlock a level
    public int unlockScrapAmount = 100;
    public bool unlockWithScrap;                               // If true, the level is unlockable with scrap
    public GameObject unlockCanvas;

    private Material[] materials;                              // The material (textcolor) of the level number text
    private Color baseTextColor;
    public TextMesh levelNumberText;                           // The text 3d object of the planet

    public bool isUnlocked;                                    // If true, the level has been unlocked
    public GameObject levelPanel;                              // The panel with tasks and play button
    public GameObject levelPlayButton;                         // The panel with tasks and play button

    // Effects
    public GameObject gravityFieldObject;
    public GameObject newStarObject;
    public Image[] medals;

    // Collider
    public CircleCollider2D levelCollider;                     // The collider of the level, which is disabled if level is locked

    public ParticleSystem pulseParticles;                      // The pulsing particle above the planet

    public GameObject scrapSprite;                             // The scrap icon appearing above the level number while unlocking the planet

    public Animator animator;                                  // Used to animate the opening / closing of the planet
    private string unlockTrigger = "unlock";
    private string lockTrigger = "lock";

    [Header("Linerenderer related")]
    public Transform nextPlanet;                               // The next planet. This planet is where the linerenderer will draw.
    public Transform earlierPlanet;                            // The earlier planet. A pointer reference to the planet drawing the line to this planet
    private s_MenuLevelPlanet nextPlanetScript;                      // The script belonging to the GameObject referenced in nextPlanet
    public bool drawLine = true;                               // If true, this planet will draw a line toward nextPlanet
    public Material lineRendererMaterial;                      // The material of the draw line.
    private LineRenderer lineRenderer;                         // The attached linerenderer component
    private float startWidth = 0.6f;                           // The width of the start of the lineRendererMaterial
    private float endWidth = 0.6f;                             // The width of the end of the lineRendererMaterial
    private float timeStepDuringDraw = 0.01f;                  // Seconds between each increase of the drawn line

    [Header("Bonus level")]
    public bool isBonusLevel = false;
    public Transform planetRequiredForUnlock;
    public Transform bonusLevelPlanet;

    // Delegates
    public delegate void CollisionEvent(float planetAngle, s_LevelPlanetController levelScript);         // A collision action event
    public static event CollisionEvent OnPlanetCollision;

    public delegate void LevelUnlock();
    /// <summary>
    /// Raised only after a scrap or premium unlock has been recorded and saved.
    /// </summary>
    public static event LevelUnlock OnLevelUnlock;

    // The two planes and screen bounds of the camera
    private Plane[] planes;
    private Camera mainCamera;

    s_SoundScript s;


    private void Awake() {
        levelNumberText.text = levelNumber.ToString();
        baseTextColor = levelNumberText.color;

        gravityFieldObject.SetActive(false);
        newStarObject.SetActive(false);
    }

    /// <summary>
    /// Set by SetUp, which may run from Start or from SetupPlanet, whichever comes first, so it
    /// never runs twice.
    /// </summary>
    bool isSetUp = false;

    void Start() {
        if (!isSetUp)
            SetUp();
    }

    private PlayerData pData;

    void SetUp() {
        levelSelectionScript = s_LevelSelection.instance;
        levelName = level.levelName;

        thisLevel = PlayerData.current.ReturnLevelByBuildName(levelName);

        mainCamera = Camera.main;

        s = s_SoundScript.instance;

        pData = PlayerData.current;

        isSetUp = true;
    }

    // Plays the particlesystem and animator while the planet is visible, pauses them otherwise
    public void CheckVisibility() {
        if (IsPlanetVisible()) {
            // First play the particlesystem
            if (pulseParticles.isPaused)
                pulseParticles.Play();
            if (!animator.enabled)
                animator.enabled = true;
        }
        else {
            if (pulseParticles.isPlaying)
                pulseParticles.Pause();
            if (animator.enabled)
                animator.enabled = false;
        }
    }

    bool IsPlanetVisible() {
        if (mainCamera == null)
            mainCamera = Camera.main;

        // Recomputed on every call because the menu camera can pan between calls.
        planes = GeometryUtility.CalculateFrustumPlanes(mainCamera);

        if (GeometryUtility.TestPlanesAABB(planes, this.levelCollider.bounds)) {
            return true;                        // The collider is visible in the camera
        }
        else {
            return false;                       // The collider is not visible in the camera
        }
    }

    /// <summary>
    /// Sets up the level info, the color, the number, and if the line should be drawn to the next planet
    /// </summary>
    public void SetupPlanet() {
        if(!isSetUp)
            SetUp();
        SetUpLevelInfo();

        // SetUpLevelInfo must run first: it can switch drawLine on, and it sets the
        // lastLevelToUnlock value that DrawLineToNextPlanet tests.
        if (drawLine) {
            lineRenderer = GetComponent<LineRenderer>();
            DrawLineToNextPlanet();
        }
    }

    void DrawLineToNextPlanet() {
        if(!isSetUp)
            SetUp();

        lineRenderer.material = lineRendererMaterial;

        lineRenderer.SetWidth(startWidth, endWidth);
        lineRenderer.enabled = true;

        // Need to check if this planet was the last level BEFORE a new level opened, AND this planet should open up the next planet!
        if (lastLevelToUnlock == levelNumber + 1 && PlayerData.current.GetHighestLevelOpenedWithAnimation() < levelNumber) {
            // Recorded before the animation starts, so an interrupted animation is not replayed on
            // the next visit.
            pData.SetHighestLevelOpenedWithAnimation(levelNumber);      // Assume the animation will take place
            if (nextPlanet != null) {
                // Get the script of the nextplanet. And if the nextplanet is not unlocked, start a new animation
                nextPlanetScript = nextPlanet.GetComponent<s_MenuLevelPlanet>();            // Gets the script component of the next planet. Connects it here, so we manage the flow of the planet unlocking from here

                // Also set the earlier planet of that script to this planet
                nextPlanetScript.earlierPlanet = this.transform;                            // Sets the "earlierPlanet" variable to this script. This is used if a planet is unlocked using premium money, so we can draw the line from the earlier planet


                // This reduces to "unlocked or buyable with scrap". A next planet that is still
                // locked and not buyable only gets a static line.
                if (nextPlanetScript.isUnlocked || (!nextPlanetScript.isUnlocked && nextPlanetScript.unlockWithScrap == true)) {
                    // Only animate the unlocking if the player is not on the planet
                    if (levelSelectionScript.selectedPlanet != nextPlanet) nextPlanetScript.animator.SetTrigger(lockTrigger);
                    // Start the coroutine for drawing the line
                    StartCoroutine(DrawLine(this.transform.position, nextPlanet.position, timeStepDuringDraw));
                }
                else {
                    SetLinePositions(this.transform.position, nextPlanet.position);
                }

            }
            else {
                Debug.LogError("Next planet has not been set for planet number " + levelNumber + "!");
            }

        }
        else if (nextPlanet != null) {
            SetLinePositions(this.transform.position, nextPlanet.position);
        }
        // Plays on every call, including the cases that only draw a static line.
        s.PlayLoadedSoundAtPosition(s.menuPlanetLineSound, this.transform.position);
    }

    void SetLinePositions(Vector2 start, Vector2 end) {
        lineRenderer.SetPosition(0, this.transform.position);
        lineRenderer.SetPosition(1, nextPlanet.position);
    }

    /// <summary>
    /// Grows the line end one world unit per step, with each step waiting at least one frame. It
    /// stops once within 1 unit of endPos, without snapping to it: a distance of 10.4 gives 10
    /// steps and ends 0.4 short. If the start and end positions are equal, the line stops after the
    /// first step.
    /// </summary>
    IEnumerator DrawLine(Vector2 startPos, Vector2 endPos, float time) {
        bool drawing = true;

        // Get the transparent screen image from the canvas
        if (GameObject.FindGameObjectWithTag("GameUI").transform.Find("TransparentScreen"))
            GameObject.FindGameObjectWithTag("GameUI").transform.Find("TransparentScreen").gameObject.SetActive(true);

        lineRenderer.SetPosition(0, startPos);              // Only go to startpos first
        Vector2 normalizedDirection = (endPos - startPos).normalized; // Normalized Vector2 towards the endpos


        Vector2 nextPos = startPos + normalizedDirection;
        while (drawing) {
            lineRenderer.SetPosition(1, nextPos);
            if (Vector2.Distance(nextPos, endPos) < 1) {
                drawing = false;
            }
            else {
                nextPos = nextPos + normalizedDirection;
            }
            yield return new WaitForSeconds(time);
        }

        // Draw the actual movement of the player to the newly unlocked planet
        // First trigger a trigger on the planet. This trigger transform the next planet image to a rotating planet (actually darker) with the option to buy it, animate it and move the player there after the animation ends
        if (levelSelectionScript.selectedPlanet != nextPlanet) {
            nextPlanetScript.animator.SetTrigger(unlockTrigger);

            s.PlayLoadedSoundAtPosition(s.menuPlanetOpenSound, gameObject.transform.position);

            // An unlocked planet becomes the selection and the player moves there. A planet that
            // is only buyable leaves the player where they are.
            if (nextPlanetScript.isUnlocked) { 
                levelSelectionScript.SelectPlanet(nextPlanet);
                // And move the player there
                StartCoroutine(levelSelectionScript.MovePlayerToPlanet(nextPlanet, 1f));

            }
            else {
                // Now turn off the transparent screen to prevent the player getting stuck outside the planet if the camera should zoom in to the player
                if (GameObject.FindGameObjectWithTag("GameUI").transform.Find("TransparentScreen"))
                    GameObject.FindGameObjectWithTag("GameUI").transform.Find("TransparentScreen").gameObject.SetActive(false);
            }
        }
        else if (GameObject.FindGameObjectWithTag("GameUI").transform.Find("TransparentScreen")) {
            GameObject.FindGameObjectWithTag("GameUI").transform.Find("TransparentScreen").gameObject.SetActive(false);
        }

    }

    public void PlayButtonPressed() {
        levelSelectionScript = s_LevelSelection.instance;
        levelSelectionScript.OpenShopScreenBeforeLevel(this.level.value, this.levelNumber);
    }

    public void LoadLevel() {
        s_GameController.gameControllerSingleton.currentLevelID = levelNumber;
        // The scene build index is one less than LevelIndex.value: a value of 3 loads build index
        // 2. PlayButtonPressed passes the unadjusted value.
        SceneManager.LoadSceneAsync(level.value - 1);
    }

    public void SetLevelPanelActive(bool value) {
        // Only the play button is toggled; levelPanel is left as it is.
        levelPlayButton.SetActive(value);
    }

    /// <summary>
    /// Recomputes this planet's whole state from saved data. It is run again after each purchase.
    /// </summary>
    public void SetUpLevelInfo() {
        levelPanel.gameObject.SetActive(true);

        bool aboutToUnlockPlanet = false;
        int levelHighestPassed = pData.GetHighestLevelPassed();
        // The level the player may play next: one past the highest level passed.
        lastLevelToUnlock = levelHighestPassed + 1;

        int levelHighestBought = pData.GetHighestLevelBought();

        Level lvl = pData.ReturnLevelByID(levelNumber);
        if (lvl != null) {
            for (int j = 0; j < 3; j++) {
                if (lvl.IsTaskCompleted(j)) {
                    // Medals are only ever turned white here, so running this again never dims an
                    // earned medal.
                    medals[j].color = Color.white;
                }
            }
        }

        // First check if the level needs to be unlocked using scrap coins
        if (unlockWithScrap) {
            // If the levelHighestBought value is less than this levels, this planet is *maybe* possible to unlock, but get double checked.
            if (levelHighestBought < levelNumber) {
                // The planet stays locked with the buy canvas shown. The buy button is disabled
                // unless exactly the previous level has been passed: planet 6 is buyable only when
                // the highest level passed is 5. This code never re-enables the button.
                aboutToUnlockPlanet = false;
                unlockCanvas.SetActive(true);
                if (levelHighestPassed != levelNumber - 1) {
                    unlockCanvas.transform.GetChild(0).GetComponent<Button>().interactable = false;         // The level "buy using scrap" button
                }
            }
            // If it is, make sure it is unlockable, and not already unlocked
            else if (lastLevelToUnlock >= levelNumber && levelHighestBought >= levelNumber) {
                aboutToUnlockPlanet = true;
            }
        }
        else {
            // If not using scraps, just unlock it!
            if (!isBonusLevel && lastLevelToUnlock >= levelNumber) {
                aboutToUnlockPlanet = true;
                levelCollider.enabled = true;
            }
            else {
                aboutToUnlockPlanet = false;
                levelCollider.enabled = false;
            }
        }

        // If this planet is the last level unlocked, show the neweststar object
        if (lastLevelToUnlock == levelNumber)
            newStarObject.SetActive(true);

        // If this planet was the highest planet passed previously
        if (lastLevelToUnlock > levelNumber) {
            if (nextPlanet != null)
                drawLine = true;
        }

        if (aboutToUnlockPlanet) {
            UnlockPlanet();
        }
        else {
            LockPlanet();
        }
    }

    public void UnlockPlanet() {
        isUnlocked = true;
        gravityFieldObject.SetActive(true);
    }

    public void UnlockWithScrap() {
        // This charges unlockScrapAmount, not scrapAmount. The purchase is recorded before
        // SetUpLevelInfo so that the recomputed state unlocks the planet.
        pData.RemoveScrapPoints(unlockScrapAmount);

        pData.SetHighestLevelBought(levelNumber);
        SetUpLevelInfo();
        unlockCanvas.SetActive(false);
        // Restored by hand because UnlockPlanet does not undo the alpha that LockPlanet applied.
        levelNumberText.color = baseTextColor;
        SaveLoadData.Save();

        s_AnalyticsManager.analyticsManager.ScrapSinkEvents(ScrapSink.ScrapSinkLevelUnlock, unlockScrapAmount);

        if (OnLevelUnlock != null)
            OnLevelUnlock();

        // If this planet was just unlocked, and assigned to an earlier planet, draw the line from the earlier planet to this planet - IF the line hasnt already been drawn!
        if (earlierPlanet != null) {
            // earlierPlanet is only assigned when an earlier planet ran its line animation toward
            // this one.
            earlierPlanet.GetComponent<s_MenuLevelPlanet>().DrawLineToNextPlanet();
        }

    }

    public void LockPlanet() {
        isUnlocked = false;
        gravityFieldObject.SetActive(false);
        Color textColor = levelNumberText.color;
        // The alpha is set to 0.1 rather than multiplied, so repeated locks do not fade the text
        // further.
        levelNumberText.color = new Color(textColor.r, textColor.g, textColor.b, 0.1f);
    }

    public void SkipLevelWithPremium(int lvl) {
        // Always costs 1 premium unit. The lvl argument is stored as the highest level bought,
        // whether or not it equals levelNumber.
        pData.RemovePremiumCurrency(1);
        pData.SetHighestLevelBought(lvl);
        SetUpLevelInfo();
        unlockCanvas.SetActive(false);
        levelNumberText.color = baseTextColor;
        SaveLoadData.Save();

        if (OnLevelUnlock != null)
            OnLevelUnlock();

        // If this planet was just unlocked, and assigned to an earlier planet, draw the line from the earlier planet to this planet - IF the line hasnt already been drawn!
        if (earlierPlanet != null) {
            earlierPlanet.GetComponent<s_MenuLevelPlanet>().DrawLineToNextPlanet();
        }

    }

}

/// <summary>
/// value is one above the scene build index (see LoadLevel). levelName is used to look up the saved
/// Level.
/// </summary>
[System.Serializable]
public class LevelIndex {
    public int value;
    public string levelName = string.Empty;
}
