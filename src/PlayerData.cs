/*
 * Keeps the player's whole save state in one shared instance and turns it into three text strings
 * and back: general values, owned skins and levels. Setters for scrap, premium currency, charges
 * and energy clamp the result at zero, and energy also at its max. Each Parse method reads fields
 * by position, in the order its matching ToString method writes them, and replaces the list it
 * owns. A new saved field therefore has to go into both methods at the same position. Dates are
 * saved as ticks and compared with DateTime.UtcNow.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Everything saved about the player. SaveLoadData writes current with BinaryFormatter, so only
/// serializable types are kept here. Amounts never go below zero.
/// </summary>
[Serializable]
public class PlayerData
{
    /// <summary>
    /// Starts as a fresh save whose field initializers give a new player 25 energy out of 25, a
    /// chest price of 400, ads on and the default skin equipped.
    /// </summary>
    public static PlayerData current = new PlayerData();            // The live save data

    const int DefaultMaxEnergy = 25;                                // s_EnergyManager treats a max below 25 as unset
    const int DefaultChestPrice = 400;                              // The price s_ChestRewards falls back to
    const string DefaultSkinName = "skin_baseRed";
    const string skinResourcePath = "PlayerSkins/";                 // Where s_PlayerSkin loads the skins from
    /// <summary>
    /// Also the prefix of the three settings keys, for example "playerPrefsCreated" plus
    /// "musicMuted".
    /// </summary>
    const string prefsKey = "playerPrefsCreated";

    // Currencies
    private int scrapPoints;
    private int premiumCurrency;

    // Power-ups
    public int jetpackAmount;
    public int ghookAmount;                                         // Orbit tool charges
    private bool jetpackUnlocked;
    private bool orbitToolUnlocked;
    public bool jetpackEquipped;
    public bool orbittoolEquipped;
    public bool powerUpButtonEnabled;

    // Energy
    public int energyAmount = DefaultMaxEnergy;
    public int maxEnergyAmount = DefaultMaxEnergy;
    private DateTime energyRegenTime;

    // Chest
    private int currentChestPrice = DefaultChestPrice;
    private DateTime chestBuyTime;
    private bool firstTimeGift = true;

    // Ads and premium power-ups (UTC times)
    public bool adsEnabled = true;
    /// <summary>
    /// These times default to DateTime.MinValue, so for a new save IsPremiumDoubleScrapActive and
    /// IsPremiumScrapMagnetActive compare UtcNow with MinValue and report inactive.
    /// </summary>
    private DateTime dailyGiftCooldown;
    private DateTime scrapRecoveryAdResetTime;
    private DateTime scrapBoostAdResetTime;
    private DateTime scrapMagnetAdResetTime;
    private DateTime premiumDoubleScrapStartTime;
    private DateTime premiumDoubleScrapEndTime;
    private DateTime premiumScrapMagnetStartTime;
    private DateTime premiumScrapMagnetEndTime;
    private DateTime scrapRecoverStartTime;
    private DateTime scrapRecoverEndTime;
    private bool recoverScrapActive;

    // Settings
    private bool musicMuted;
    private bool sfxMuted;

    // Tutorials
    private bool watchedIntro;
    public bool shopTutorialCompleted;
    public bool shopTutorialRewardGiven;

    // Progress
    private string currentChapter = string.Empty;
    public int lastLevelVisited;
    public int highestLevelPassed;
    private int highestLevelBought;
    private int highestLevelOpenedWithAnimation;
    private int taskPoints;
    private List<Level> levels;
    private List<MenuEvent> menuEvents;

    // Skins
    public List<string> allSkinNames;
    public List<string> boughtSkinNames;
    public string equippedSkinName = DefaultSkinName;
    public bool skinListFirstTimeSetupComplete;

    public PlayerData()
    {
        // The lists are created here so that a new save loops over empty lists instead of failing
        // on null in the save and lookup methods.
        levels = new List<Level>();
        menuEvents = new List<MenuEvent>();
        allSkinNames = new List<string>();
        boughtSkinNames = new List<string>();
    }

    #region Currencies
    public void AddScrapPoints(int amount)
    {
        scrapPoints += amount;
    }

    public void RemoveScrapPoints(int amount)
    {
        // Clamped at zero: removing 150 from 100 scrap leaves 0, not -50. A caller that must know
        // whether the player can pay has to compare with GetCurrentScrapAmount first.
        scrapPoints = Mathf.Max(scrapPoints - amount, 0);
    }

    public int GetCurrentScrapAmount()
    {
        return scrapPoints;
    }

    public void AddPremiumCurrency(int amount)
    {
        premiumCurrency += amount;
    }

    public void RemovePremiumCurrency(int amount)
    {
        // Same clamp as for scrap, so a price above the balance still leaves 0.
        premiumCurrency = Mathf.Max(premiumCurrency - amount, 0);
    }

    public int GetCurrentPremiumCurrencyAmount()
    {
        return premiumCurrency;
    }
    #endregion

    #region Power-ups
    public void AddJetpackCharges(int amount)
    {
        jetpackAmount += amount;
    }

    public void UseJetpackCharge()
    {
        // Using a charge at zero leaves zero.
        jetpackAmount = Mathf.Max(jetpackAmount - 1, 0);
    }

    public void AddOrbitToolCharges(int amount)
    {
        ghookAmount += amount;
    }

    public void UseOrbitToolCharge()
    {
        ghookAmount = Mathf.Max(ghookAmount - 1, 0);
    }

    public void UnlockJetpack()
    {
        // No method here sets it back to false; only ParsePlayerData can.
        jetpackUnlocked = true;
    }

    public bool IsJetpackUnlocked()
    {
        return jetpackUnlocked;
    }

    public void UnlockOrbitTool()
    {
        orbitToolUnlocked = true;
    }

    public bool IsOrbitToolUnlocked()
    {
        return orbitToolUnlocked;
    }

    /// <summary>
    /// powerUp is "Jetpack" or "Orbit", as s_PowerUpMenu sends them.
    /// </summary>
    public void ChangeEquippedPowerUp(string powerUp, bool equipped)
    {
        // Any other string, including a different case such as "jetpack", changes nothing.
        if (powerUp == "Jetpack")
        {
            jetpackEquipped = equipped;
        }
        else if (powerUp == "Orbit")
        {
            orbittoolEquipped = equipped;
        }
    }
    #endregion

    #region Energy
    /// <summary>
    /// Stops at maxEnergyAmount: s_EnergyManager stops regenerating when energy equals the max.
    /// </summary>
    public void GiveEnergy(int amount)
    {
        // Capped at the max: with a max of 25, 24 energy plus 5 gives 25. Energy already above the
        // max is also pulled down, so 30 plus 1 with a max of 25 gives 25.
        energyAmount = Mathf.Min(energyAmount + amount, maxEnergyAmount);
    }

    public void RemoveEnergy(int amount)
    {
        energyAmount = Mathf.Max(energyAmount - amount, 0);
    }

    public void SetMaxEnergy(int amount)
    {
        // Lowering the max leaves energyAmount as it is until the next GiveEnergy clamps it.
        maxEnergyAmount = amount;
    }

    public int GetMaxEnergy()
    {
        return maxEnergyAmount;
    }

    public void SetEnergyRegenTime(DateTime time)
    {
        energyRegenTime = time;
    }

    public DateTime GetEnergyRegenTime()
    {
        return energyRegenTime;
    }
    #endregion

    #region Chest
    public void SetCurrentChestPrice(int price)
    {
        currentChestPrice = price;
    }

    public int GetCurrentChestPrice()
    {
        return currentChestPrice;
    }

    public void SetChestBuyTime(DateTime time)
    {
        chestBuyTime = time;
    }

    public DateTime GetChestBuyTime()
    {
        return chestBuyTime;
    }

    public bool IsFirstTimeGift()
    {
        return firstTimeGift;
    }

    public void HasGottenFirstGift()
    {
        firstTimeGift = false;
    }
    #endregion

    #region Ads and premium power-ups
    public void ChangeAdStatus(bool enabled)
    {
        adsEnabled = enabled;
    }

    public void SetDailyGiftCooldown(DateTime time)
    {
        dailyGiftCooldown = time;
    }

    public DateTime GetDailyGiftCooldown()
    {
        return dailyGiftCooldown;
    }

    public void SetScrapRecoveryAdResetTime(DateTime time)
    {
        scrapRecoveryAdResetTime = time;
    }

    public DateTime GetScrapRecoveryAdResetTime()
    {
        return scrapRecoveryAdResetTime;
    }

    public void SetScrapBoostAdResetTime(DateTime time)
    {
        scrapBoostAdResetTime = time;
    }

    public DateTime GetScrapBoostAdResetTime()
    {
        return scrapBoostAdResetTime;
    }

    public void SetScrapMagnetAdResetTime(DateTime time)
    {
        scrapMagnetAdResetTime = time;
    }

    public DateTime GetScrapMagnetAdResetTime()
    {
        return scrapMagnetAdResetTime;
    }

    public void SetPremiumDoubleScrapStartTime(DateTime time)
    {
        premiumDoubleScrapStartTime = time;
    }

    public void ChangePremiumDoubleScrapEndTime(DateTime time)
    {
        premiumDoubleScrapEndTime = time;
    }

    public DateTime GetPremiumDoubleScrapEndTime()
    {
        return premiumDoubleScrapEndTime;
    }

    /// <summary>
    /// Active until the saved UTC end time has passed.
    /// </summary>
    public bool IsPremiumDoubleScrapActive()
    {
        // The stored end time must be in UTC. Only ticks are compared, since a loaded date has
        // lost its kind.
        return DateTime.UtcNow < premiumDoubleScrapEndTime;
    }

    public void SetPremiumScrapMagnetStartTime(DateTime time)
    {
        premiumScrapMagnetStartTime = time;
    }

    public void ChangePremiumScrapMagnetEndTime(DateTime time)
    {
        premiumScrapMagnetEndTime = time;
    }

    public DateTime GetPremiumScrapMagnetEndTime()
    {
        return premiumScrapMagnetEndTime;
    }

    public bool IsPremiumScrapMagnetActive()
    {
        // The same check for the magnet, so an end time that was never set means inactive.
        return DateTime.UtcNow < premiumScrapMagnetEndTime;
    }

    public void SetScrapRecoverStartTime(DateTime time)
    {
        scrapRecoverStartTime = time;
    }

    public void SetScrapRecoverEndTime(DateTime time)
    {
        scrapRecoverEndTime = time;
    }

    public DateTime GetScrapRecoverEndTime()
    {
        return scrapRecoverEndTime;
    }

    public void SetRecoverScrapActiveStatus(bool status)
    {
        // Stored as its own flag and not derived from the recover end time.
        recoverScrapActive = status;
    }

    public bool GetRecoverScrapActiveStatus()
    {
        return recoverScrapActive;
    }
    #endregion

    #region Settings and tutorials
    public void SetMusicMuteState(bool muted)
    {
        musicMuted = muted;
    }

    public bool GetMusicMuteState()
    {
        return musicMuted;
    }

    public void SetSFXMuteState(bool muted)
    {
        sfxMuted = muted;
    }

    public bool GetSFXMuteState()
    {
        return sfxMuted;
    }

    public void SetPlayerWatchedIntro()
    {
        watchedIntro = true;
    }

    public bool HasPlayerWatchedIntro()
    {
        return watchedIntro;
    }

    /// <summary>
    /// Creates the player's preferences the first time: a marker key and the settings of this
    /// save. Later runs leave the stored preferences as they are.
    /// </summary>
    public void SetPlayerPrefs()
    {
        // The body runs only while the marker key is absent. Once it exists, later changes to
        // adsEnabled or the mute flags are not written to these keys here.
        if (!ObscuredPrefs.HasKey(prefsKey))
        {
            ObscuredPrefs.SetBool(prefsKey, true);
            ObscuredPrefs.SetBool(prefsKey + "adsEnabled", adsEnabled);
            ObscuredPrefs.SetBool(prefsKey + "musicMuted", musicMuted);
            ObscuredPrefs.SetBool(prefsKey + "sfxMuted", sfxMuted);
            ObscuredPrefs.Save();
        }
    }
    #endregion

    #region Progress
    public void SetCurrentChapter(string chapterName)
    {
        currentChapter = chapterName;
    }

    public void SetLastLevelToVisit(int levelNumber)
    {
        lastLevelVisited = levelNumber;
    }

    public void SetHighestLevelPassed(int levelNumber)
    {
        highestLevelPassed = levelNumber;
    }

    public int GetHighestLevelPassed()
    {
        return highestLevelPassed;
    }

    public void SetHighestLevelBought(int levelNumber)
    {
        highestLevelBought = levelNumber;
    }

    public int GetHighestLevelBought()
    {
        return highestLevelBought;
    }

    public void SetHighestLevelOpenedWithAnimation(int levelNumber)
    {
        highestLevelOpenedWithAnimation = levelNumber;
    }

    public int GetHighestLevelOpenedWithAnimation()
    {
        return highestLevelOpenedWithAnimation;
    }

    /// <summary>
    /// One point (medal) for each completed task.
    /// </summary>
    public void AddToCurrentTaskPoints()
    {
        // Points only grow; nothing here subtracts them.
        taskPoints++;
    }

    public int GetTotalTaskPoints()
    {
        return taskPoints;
    }
    #endregion

    #region Levels
    /// <summary>
    /// Stores a level the first time it is played. Until then ReturnLevelByID gives null, which
    /// the level menu shows as a new level.
    /// </summary>
    public void AddLevel(Level level)
    {
        // There is no duplicate check: a second Level with the same ID is stored, but
        // ReturnLevelByID keeps returning the first one.
        levels.Add(level);
    }

    /// <summary>
    /// The level with this number (also its scene's build index), or null if it was never played.
    /// </summary>
    public Level ReturnLevelByID(int levelID)
    {
        // A linear search in the order the levels were added.
        foreach (Level level in levels)
        {
            if (level.GetID() == levelID)
                return level;
        }
        return null;
    }

    /// <summary>
    /// The level with this scene name, or null if it was never played.
    /// </summary>
    public Level ReturnLevelByBuildName(string buildName)
    {
        foreach (Level level in levels)
        {
            if (level.GetBuildName() == buildName)
                return level;
        }
        return null;
    }

    public bool IsTaskCompletedInLevelName(string buildName, int taskID)
    {
        Level level = ReturnLevelByBuildName(buildName);
        // A level not yet played counts as having no completed task.
        if (level == null)
            return false;
        // taskID must be a valid index into the level's task array, and that slot must hold a
        // task.
        return level.IsTaskCompleted(taskID);
    }

    public void SetTaskAsCompleted(string buildName, int taskID)
    {
        Level level = ReturnLevelByBuildName(buildName);
        // Does nothing for a level not yet added, so AddLevel has to run before a task in it can
        // be marked.
        if (level != null)
        {
            // Marks the Task object held in the array in place, so the change reaches the next
            // LevelsToString without any other store.
            level.GetTasksInLevel()[taskID].SetComplete();
        }
    }
    #endregion

    #region Menu events
    public MenuEvent ReturnMenuEventByID(int eventID)
    {
        foreach (MenuEvent menuEvent in menuEvents)
        {
            if (menuEvent.ReturnEventID() == eventID)
                return menuEvent;
        }
        return null;
    }

    public void AddMenuEvent(MenuEvent menuEvent)
    {
        menuEvents.Add(menuEvent);
    }
    #endregion

    #region Skins
    /// <summary>
    /// Lists every skin in Resources/PlayerSkins, the folder s_PlayerSkin loads skins from; the
    /// equipment parts in its subfolders are not skins. The default skin is owned from the start.
    /// </summary>
    public void FillSkinsList()
    {
        UnityEngine.Object[] skins = Resources.LoadAll(skinResourcePath);
        foreach (UnityEngine.Object skin in skins)
        {
            // A GameObject carrying an IAbstractEquipmentItem component is skipped as an equipment
            // part; every other loaded asset is listed by name.
            if (skin is GameObject go && go.GetComponent<IAbstractEquipmentItem>() != null)
                continue;
            // The Contains check keeps repeated calls from adding a name twice.
            if (!allSkinNames.Contains(skin.name))
                allSkinNames.Add(skin.name);
        }
        // The default skin is owned even if no save listed it.
        if (!boughtSkinNames.Contains(DefaultSkinName))
            boughtSkinNames.Add(DefaultSkinName);
        skinListFirstTimeSetupComplete = true;
    }

    public bool IsSkinUnlocked(string skinName)
    {
        return boughtSkinNames.Contains(skinName);
    }

    public void SetEquippedSkinName(string skinName)
    {
        equippedSkinName = skinName;
    }

    public string GetEquippedSkinName()
    {
        return equippedSkinName;
    }
    #endregion

    #region Save strings
    // SaveDataManager joins the three strings with ':', so none of them may contain one.
    // Values are separated by ',', texts are escaped (Uri.EscapeDataString) and dates are ticks.

    /// <summary>
    /// Every value except the levels and skins, in a fixed order. Menu events go last as
    /// id=completed pairs separated by ';'.
    /// </summary>
    public string PlayerDataToString()
    {
        List<string> events = new List<string>();
        foreach (MenuEvent menuEvent in menuEvents)
        {
            // bool.ToString gives "True" or "False", so a completed event 4 is saved as "4=True",
            // and bool.Parse in ParsePlayerData reads it back.
            events.Add(menuEvent.ReturnEventID() + "=" + menuEvent.IsCompleted());
        }

        // This order is the format: 39 values, read back one by one in the same order by
        // ParsePlayerData, with the menu events last.
        string[] values = {
            scrapPoints.ToString(),
            premiumCurrency.ToString(),
            jetpackAmount.ToString(),
            ghookAmount.ToString(),
            jetpackUnlocked.ToString(),
            orbitToolUnlocked.ToString(),
            jetpackEquipped.ToString(),
            orbittoolEquipped.ToString(),
            powerUpButtonEnabled.ToString(),
            energyAmount.ToString(),
            maxEnergyAmount.ToString(),
            energyRegenTime.Ticks.ToString(),
            currentChestPrice.ToString(),
            chestBuyTime.Ticks.ToString(),
            firstTimeGift.ToString(),
            adsEnabled.ToString(),
            dailyGiftCooldown.Ticks.ToString(),
            scrapRecoveryAdResetTime.Ticks.ToString(),
            scrapBoostAdResetTime.Ticks.ToString(),
            scrapMagnetAdResetTime.Ticks.ToString(),
            premiumDoubleScrapStartTime.Ticks.ToString(),
            premiumDoubleScrapEndTime.Ticks.ToString(),
            premiumScrapMagnetStartTime.Ticks.ToString(),
            premiumScrapMagnetEndTime.Ticks.ToString(),
            scrapRecoverStartTime.Ticks.ToString(),
            scrapRecoverEndTime.Ticks.ToString(),
            recoverScrapActive.ToString(),
            musicMuted.ToString(),
            sfxMuted.ToString(),
            watchedIntro.ToString(),
            shopTutorialCompleted.ToString(),
            shopTutorialRewardGiven.ToString(),
            Uri.EscapeDataString(currentChapter),
            lastLevelVisited.ToString(),
            highestLevelPassed.ToString(),
            highestLevelBought.ToString(),
            highestLevelOpenedWithAnimation.ToString(),
            taskPoints.ToString(),
            string.Join(";", events)
        };
        // Only the chapter can hold free text, and it is escaped, so a ',' or ':' in it is written
        // as %2C or %3A and cannot split the fields. Menu events hold only digits, '=', ';' and
        // True or False.
        return string.Join(",", values);
    }

    public void ParsePlayerData(string data)
    {
        // Too few values throw IndexOutOfRangeException, and a bad number or bool throws
        // FormatException; fields already read before the failure keep their new values.
        string[] values = data.Split(',');
        int i = 0;

        scrapPoints = int.Parse(values[i++]);
        premiumCurrency = int.Parse(values[i++]);
        jetpackAmount = int.Parse(values[i++]);
        ghookAmount = int.Parse(values[i++]);
        jetpackUnlocked = bool.Parse(values[i++]);
        orbitToolUnlocked = bool.Parse(values[i++]);
        jetpackEquipped = bool.Parse(values[i++]);
        orbittoolEquipped = bool.Parse(values[i++]);
        powerUpButtonEnabled = bool.Parse(values[i++]);
        energyAmount = int.Parse(values[i++]);
        maxEnergyAmount = int.Parse(values[i++]);
        // new DateTime(ticks) gives Kind Unspecified. The comparisons with DateTime.UtcNow still
        // work, because they compare ticks only.
        energyRegenTime = new DateTime(long.Parse(values[i++]));
        currentChestPrice = int.Parse(values[i++]);
        chestBuyTime = new DateTime(long.Parse(values[i++]));
        firstTimeGift = bool.Parse(values[i++]);
        adsEnabled = bool.Parse(values[i++]);
        dailyGiftCooldown = new DateTime(long.Parse(values[i++]));
        scrapRecoveryAdResetTime = new DateTime(long.Parse(values[i++]));
        scrapBoostAdResetTime = new DateTime(long.Parse(values[i++]));
        scrapMagnetAdResetTime = new DateTime(long.Parse(values[i++]));
        premiumDoubleScrapStartTime = new DateTime(long.Parse(values[i++]));
        premiumDoubleScrapEndTime = new DateTime(long.Parse(values[i++]));
        premiumScrapMagnetStartTime = new DateTime(long.Parse(values[i++]));
        premiumScrapMagnetEndTime = new DateTime(long.Parse(values[i++]));
        scrapRecoverStartTime = new DateTime(long.Parse(values[i++]));
        scrapRecoverEndTime = new DateTime(long.Parse(values[i++]));
        recoverScrapActive = bool.Parse(values[i++]);
        musicMuted = bool.Parse(values[i++]);
        sfxMuted = bool.Parse(values[i++]);
        watchedIntro = bool.Parse(values[i++]);
        shopTutorialCompleted = bool.Parse(values[i++]);
        shopTutorialRewardGiven = bool.Parse(values[i++]);
        currentChapter = Uri.UnescapeDataString(values[i++]);
        lastLevelVisited = int.Parse(values[i++]);
        highestLevelPassed = int.Parse(values[i++]);
        highestLevelBought = int.Parse(values[i++]);
        highestLevelOpenedWithAnimation = int.Parse(values[i++]);
        taskPoints = int.Parse(values[i++]);

        // Replaced, not merged with the events already in memory.
        menuEvents = new List<MenuEvent>();
        // RemoveEmptyEntries turns an empty last field, saved when there were no events, into zero
        // events.
        foreach (string e in values[i++].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] pair = e.Split('=');
            MenuEvent menuEvent = new MenuEvent(int.Parse(pair[0]));
            if (bool.Parse(pair[1]))
                menuEvent.SetAsCompleted();
            menuEvents.Add(menuEvent);
        }
    }

    /// <summary>
    /// The equipped skin first, then the bought skins, separated by ','.
    /// </summary>
    public string OwnedSkinsToString()
    {
        List<string> names = new List<string>();
        // The equipped skin goes first even if it is also bought. For example, the default skin
        // equipped and bought saves as "skin_baseRed,skin_baseRed", and ParseOwnedSkins takes the
        // first name as equipped and every later one as bought.
        names.Add(Uri.EscapeDataString(equippedSkinName));
        foreach (string skinName in boughtSkinNames)
        {
            names.Add(Uri.EscapeDataString(skinName));
        }
        return string.Join(",", names);
    }

    public void ParseOwnedSkins(string data)
    {
        string[] names = data.Split(',');
        equippedSkinName = Uri.UnescapeDataString(names[0]);

        // The bought list is replaced, so a skin missing from the string is no longer owned.
        boughtSkinNames = new List<string>();
        for (int i = 1; i < names.Length; i++)
        {
            boughtSkinNames.Add(Uri.UnescapeDataString(names[i]));
        }
    }

    /// <summary>
    /// Levels separated by '|'. Each level: id;sceneName;bestTime;bestJumpCount;allTasksCompleted;
    /// collectionTicks;tasks, the tasks being Task.TaskToString escaped and separated by ','
    /// (an empty entry for an empty task slot).
    /// </summary>
    public string LevelsToString()
    {
        List<string> levelStrings = new List<string>();
        foreach (Level level in levels)
        {
            List<string> taskStrings = new List<string>();
            foreach (Task task in level.GetTasksInLevel())
            {
                // Each task string is escaped, so its '#' and any ',', ';' or '|' in a task name
                // cannot break the separators. A null slot becomes an empty entry, which
                // ParseLevels turns back into null.
                taskStrings.Add(task == null ? string.Empty : Uri.EscapeDataString(task.TaskToString()));
            }

            // The best time uses the round-trip format in the invariant culture, so 12.5 is
            // written "12.5" in every culture, not "12,5", which would split at the task
            // separator. float.Parse then reads back the exact value.
            levelStrings.Add(level.GetID()
                + ";" + Uri.EscapeDataString(level.GetBuildName())
                + ";" + level.GetBestTime().ToString("R", CultureInfo.InvariantCulture)
                + ";" + level.GetBestJumpCount()
                + ";" + level.GetAllTaskCompletedStatus()
                + ";" + level.CheckCollectionTime().Ticks
                + ";" + string.Join(",", taskStrings));
        }
        return string.Join("|", levelStrings);
    }

    public void ParseLevels(string data)
    {
        levels = new List<Level>();
        // An empty levels string gives no levels.
        foreach (string levelString in data.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] values = levelString.Split(';');

            // The tasks are the seventh field. A level saved with no tasks writes an empty field,
            // which splits into one empty entry, so that level comes back with one null slot.
            string[] taskStrings = values[6].Split(',');
            Task[] tasks = new Task[taskStrings.Length];
            for (int i = 0; i < taskStrings.Length; i++)
            {
                if (taskStrings[i] != string.Empty)
                    tasks[i] = ParseTask(Uri.UnescapeDataString(taskStrings[i]));
            }

            Level level = new Level(int.Parse(values[0]), Uri.UnescapeDataString(values[1]), tasks);
            // Parsed in the invariant culture to match how the time was written.
            level.SetBestTime(float.Parse(values[2], CultureInfo.InvariantCulture));
            level.SetBestJumpCount(int.Parse(values[3]));
            level.SetAllTaskCompletedStatus(bool.Parse(values[4]));
            // MinValue is saved as 0 ticks, so a level with nothing collected reloads as
            // DateTime.MinValue.
            level.SetCollectionTime(new DateTime(long.Parse(values[5])));
            levels.Add(level);
        }
    }

    /// <summary>
    /// Reads Task.TaskToString: taskData#id#name#isComplete#value#type#countType. The name is
    /// everything between the id and the last four parts, so it may contain '#'.
    /// </summary>
    Task ParseTask(string data)
    {
        string[] parts = data.Split('#');
        int n = parts.Length;
        // With seven parts the name is part 2 alone. A name containing one '#' gives eight parts;
        // the name is then parts 2 and 3 rejoined with '#', and isComplete moves to part 4. Fewer
        // than six parts make the count negative, and the join throws.
        string taskName = string.Join("#", parts, 2, n - 6);

        // Enum.Parse reads members by name, so renaming a TaskType or CountType member makes saves
        // written before the rename fail to load.
        Task task = new Task(int.Parse(parts[1]), taskName, int.Parse(parts[n - 3]),
            (TaskType)Enum.Parse(typeof(TaskType), parts[n - 2]),
            (CountType)Enum.Parse(typeof(CountType), parts[n - 1]));
        // The completion flag is set after construction, from the part just before the value.
        task.SetCompleteStatus(bool.Parse(parts[n - 4]));
        return task;
    }
    #endregion
}
