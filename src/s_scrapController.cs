using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// One piece of scrap on a trigger collider, collected once by the player. The pickup is worth
/// scrapValue times the current scrap multiplier (plus the double-scrap bonus while that is
/// active); the part above scrapValue is reported as the multiplied extra. While the level's reset
/// countdown runs, the piece starts collected.
/// </summary>
public class s_scrapController : MonoBehaviour
{
    // Raised from Start, after every OnEnable of the scene, so s_ScrapCounter can list each piece.
    public static event Action<s_scrapController> OnScrapActive;
    // The whole pickup: scrapValue plus the multiplied extra.
    public static event Action<float> OnScrapCollected;
    // (scrapValue, multiplied extra), for the counter and the achievements.
    public static event Action<int, int> OnScrapCollection;
    // Same values; s_ScrapMultiplier raises its multiplier after each pickup.
    public static event Action<int, int> OnScrapMultiplierIncrease;

    public int scrapValue = 1;

    private bool collected;
    private bool nextSavedCollected;
    private bool savedCollected;
    private s_ScrapMultiplier multiplierScript;

    void Start()
    {
        if (CollectedUntilReset())
        {
            gameObject.SetActive(false);
            return;
        }

        var multipliers = FindObjectsOfType(typeof(s_ScrapMultiplier));
        if (multipliers.Length > 0)
        {
            multiplierScript = (s_ScrapMultiplier)multipliers[0];
        }

        if (OnScrapActive != null)
        {
            OnScrapActive(this);
        }
    }

    /// <summary>
    /// True while the level's scrap, collected at its Level entry's collection time, waits for the
    /// scene's scrapResetTime minutes to pass; zero or less means no countdown.
    /// </summary>
    bool CollectedUntilReset()
    {
        Level lvl = PlayerData.current.ReturnLevelByID(SceneManager.GetActiveScene().buildIndex);
        GameObject sceneInfo = GameObject.FindGameObjectWithTag("SceneInfo");
        if (lvl == null || sceneInfo == null)
        {
            return false;
        }
        float scrapResetTime = sceneInfo.GetComponent<s_SceneController>().scrapResetTime;
        return scrapResetTime > 0 && DateTime.Now < lvl.CheckCollectionTime().AddMinutes(scrapResetTime);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (collected || other.tag != "Player")
        {
            return;
        }
        collected = true;

        // The multiplier in force before this pickup raises it.
        float multiplier = multiplierScript != null ? multiplierScript.scrapMultiplier : 1f;
        s_PremiumPowerUp_DoubleScrap doubleScrap = s_PremiumPowerUp_DoubleScrap.instance;
        if (doubleScrap && doubleScrap.IsDoubleScrapActive())
        {
            multiplier += doubleScrap.multiplierBonus;
        }
        int multipliedExtra = Mathf.RoundToInt(scrapValue * multiplier) - scrapValue;

        if (OnScrapCollected != null)
        {
            OnScrapCollected(scrapValue + multipliedExtra);
        }
        if (OnScrapCollection != null)
        {
            OnScrapCollection(scrapValue, multipliedExtra);
        }
        if (OnScrapMultiplierIncrease != null)
        {
            OnScrapMultiplierIncrease(scrapValue, multipliedExtra);
        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Two steps like the other checkpoint scripts: Set stages, Save commits, Load restores, so a
    /// piece collected since the saved checkpoint comes back.
    /// </summary>
    public void SetCheckpoint()
    {
        nextSavedCollected = collected;
    }

    public void SaveCheckpoint()
    {
        savedCollected = nextSavedCollected;
    }

    public void LoadCheckpoint()
    {
        collected = savedCollected;
        gameObject.SetActive(!collected);
    }
}
