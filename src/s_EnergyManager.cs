using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

/// <summary>
/// Keeps the player's energy, charging for levels and regenerating over time; the last enabled
/// instance becomes the static instance.
/// </summary>
public class s_EnergyManager : MonoBehaviour
{
    public static s_EnergyManager instance;

    public s_ShopController shopController;

    PlayerData playerData;

    public float energyRegenTime;

    DateTime lastRegenTime;
    DateTime nextRegenTime;
    DateTime currentTime;

    bool isRegening;

    int minutes;
    int seconds;

    public int levelEnergyCost;
    public int energyRegenAmount;
    public int maxEnergyCap;
    public int adEnergyGain;

    public TextMeshProUGUI regenCooldownText;
    public TextMeshProUGUI energyCounter;

    private bool isSetUp;

    private s_GameController gameCont;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        
        // SetUp is lazy because event handlers and other scripts can call in before Start runs.
        if(!isSetUp)
        {
            SetUp();
        }
        UpdateGUI();
       
    }
    void SetUp()
    {
        playerData = PlayerData.current;
        gameCont = s_GameController.gameControllerSingleton;
        // A stored maximum below 25 is treated as unset and replaced by the inspector cap.
        if (playerData.GetMaxEnergy() < 25)
        {
            playerData.SetMaxEnergy(maxEnergyCap);
        }
        isSetUp = true;
    }

    private void OnEnable()
    {
        s_EnergyShop.OnMaxEnergyIncrease += MaxEnergyChanged;
        s_ShopController.updateUI += UpdateGUI;
        s_AdManager.OnEnergyAdFinished += AdWatched;
    }

    private void OnDisable()
    {
        s_EnergyShop.OnMaxEnergyIncrease -= MaxEnergyChanged;
        s_ShopController.updateUI -= UpdateGUI;
        s_AdManager.OnEnergyAdFinished -= AdWatched;
    }

    public void AdWatched(AdType adType)
    {
        if (!isSetUp)
        {
            SetUp();
        }
        playerData.GiveEnergy(adEnergyGain);
        SaveLoadData.Save();
        shopController.UpdateGUI();
    }

    /// <summary>
    /// Ticks once a second, comparing UTC now with the saved regen time so that time spent closed
    /// still counts.
    /// </summary>
    IEnumerator Timer()
    {
        if (!isSetUp)
        {
            SetUp();
        }

        isRegening = true;
        while (isRegening)
        {
            currentTime = DateTime.UtcNow;
            lastRegenTime = playerData.GetEnergyRegenTime();

            // energyRegenTime is in minutes: a value of 10 means the next grant lands ten minutes
            // after the saved time.
            nextRegenTime = lastRegenTime.AddMinutes(energyRegenTime);

            TimeSpan timeRemaining = nextRegenTime - currentTime;

            // Minutes and Seconds are components, so an hour or more of remaining time would not
            // show in the text.
            if (timeRemaining.TotalSeconds > 0)
            {
                minutes = timeRemaining.Minutes;
                seconds = timeRemaining.Seconds;

                regenCooldownText.text = string.Format("{0:00}:{1:00}", minutes, seconds);

            }
            else
            {
                //Give energy
                playerData.GiveEnergy(energyRegenAmount);
                // The next slot is based on the scheduled time, not on now, so after a long
                // absence each tick grants one more batch until the cap is reached.
                playerData.SetEnergyRegenTime(nextRegenTime);
                SaveLoadData.Save();
                shopController.UpdateGUI();

                // The loop stops only on exact equality with the maximum, so GiveEnergy is
                // expected to clamp at the cap.
                if (playerData.energyAmount == playerData.maxEnergyAmount)
                {
                    regenCooldownText.text = string.Empty; ;
                    isRegening = false;
                }
            }

            // Realtime wait keeps the countdown running while timeScale is zero.
            yield return new WaitForSecondsRealtime(1f);

        }
    }

    public void UpdateGUI()
    {
        if (!isSetUp)
        {
            SetUp();
        }
        // The coroutine restarts on every refresh, so only one timer runs at a time.
        if (playerData.energyAmount < playerData.maxEnergyAmount)
        {
            StopAllCoroutines();
            StartCoroutine(Timer());
        }
        else
        {
            StopAllCoroutines();
            regenCooldownText.text = string.Empty;
            isRegening = false;
        }
        energyCounter.text = playerData.energyAmount + "/" + playerData.maxEnergyAmount;
    }
    public void UseEnergy()
    {
        if (!isSetUp)
        {
            SetUp();
        }
        // In debug mode levels cost no energy.
        if (!gameCont.debugMode) //check if the energy planets can be free to play with
        {
            if (CheckEnergyAmount())
            {
                playerData.RemoveEnergy(levelEnergyCost);

                // Regeneration starts from the moment of spending only when no timer is already
                // running; a running timer keeps its schedule.
                if(!isRegening)
                {
                    currentTime = DateTime.UtcNow;
                    playerData.SetEnergyRegenTime(currentTime);
                    StopAllCoroutines();

                    StartCoroutine(Timer());
                }

                SaveLoadData.Save();
                shopController.UpdateGUI();

            }
        }

    }

    public bool CheckEnergyAmount()
    {
        if (!isSetUp)
        {
            SetUp();
        }

        if (playerData.energyAmount >= levelEnergyCost)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// A raised cap while full starts the regen clock now, so time spent at the cap does not turn
    /// into instant energy.
    /// </summary>
    public void MaxEnergyChanged()
    {
        if (!isSetUp)
        {
            SetUp();
        }

        if (!isRegening)
        {
            currentTime = DateTime.UtcNow;
            playerData.SetEnergyRegenTime(currentTime);
        }
    }
}
