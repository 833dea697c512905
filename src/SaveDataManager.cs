/*
 * Converts game progress between PlayerPrefs, a colon-separated text record and bytes, and applies
 * loaded progress to PlayerData.current. Start caches the stored record in a static field that
 * LoadFromDisk later parses through FromString. SaveToDisk and ToBytes build the record from
 * PlayerData.current via ToString. MergeWith pushes another instance's strings through
 * SetPlayerData, which also writes the binary save and reloads the active scene. Playing time is
 * tracked as stored hours plus the time since loading.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Responsible for saving of all persistent data. Including player resources, player skins, player unlocked levels, etc.
/// </summary>
public class SaveDataManager : MonoBehaviour
{
    public static SaveDataManager instance;

    const string PlayerPrefsKey = "gravitoid-game-progress";              // Old key, do not change to avoid breaking current players' data
    public const int LevelCount = 12;                                     	// Number of add-on levels.

    string playerData;
    string skinData;
    string levelData;

    private TimeSpan mPlayingTime;
    private DateTime mLoadedTime = DateTime.Now;

    private bool mDirty = false;
    /// <summary>
    /// Stays null until Start runs on some instance, so calling LoadFromDisk before that returns a
    /// fresh, empty manager.
    /// </summary>
    static string loadingString;

    public void Start() {
        loadingString = PlayerPrefs.GetString(PlayerPrefsKey, string.Empty);
    }

    public static SaveDataManager LoadFromDisk()
    {
        string serialized = loadingString;
        if (serialized == null || serialized.Trim().Length == 0)
        {
            return new GameObject("SaveDataManager").AddComponent<SaveDataManager>();
        }
        return FromString(serialized);
    }

    public static SaveDataManager FromBytes(byte[] b)
    {
        return FromString(Encoding.Default.GetString(b));
    }

    public void SaveToDisk()
    {
        PlayerPrefs.SetString(PlayerPrefsKey, this.ToString());
        mDirty = false;
    }

    public void MergeWith(SaveDataManager other)
    {
        playerData = other.playerData;
        skinData = other.skinData;
        levelData = other.levelData;

        SetPlayerData(playerData, skinData, levelData);
        mDirty = true;

        // Playing time keeps the larger of the two totals rather than adding them, so merging the
        // same record twice does not inflate it.
        if (other.mPlayingTime > mPlayingTime)
        {
            mPlayingTime = other.mPlayingTime;
        }
    }

    public TimeSpan TotalPlayingTime
    {
        get {
            // Example: with 2.5 stored hours, read 30 minutes after loading, this returns 3 hours;
            // the value keeps growing until a new load resets mLoadedTime.
            var diff = DateTime.Now.Subtract(mLoadedTime);
            return mPlayingTime.Add(diff);
        }
    }

    public override string ToString()
    {
        // The record is GPv3, then the player, skin and level strings, then total hours written
        // with invariant culture so the decimal separator is always a dot, e.g. GPv3:a:b:c:1.5.
        return "GPv3:" + PlayerDataString + ":" + PlayerSkinsString + ":" + PlayerLevelProgressString + ":" + TotalPlayingTime.TotalHours.ToString(CultureInfo.InvariantCulture);
    }

    public byte[] ToBytes()
    {
        return Encoding.Default.GetBytes(ToString());
    }

    public static SaveDataManager FromString(string s)
    {
        SaveDataManager gp = new GameObject("SaveDataManager").AddComponent<SaveDataManager>();
        string[] parts = s.Split(':');
        // A record without the GPv prefix is logged and yields an empty manager instead of
        // throwing.
        if (!parts[0].StartsWith("GPv"))
        {
            Debug.Log(s);
            Debug.LogError("Failed to parse game progress from: " + s);
            return gp;
        }
        gp.playerData = parts[1];
        gp.skinData = parts[2];
        gp.levelData = parts[3];
        if (parts[0].Equals("GPv3"))
        {
            // Hours come from the last field and negatives clamp to zero, so GPv3:a:b:c:1.5 gives
            // 1.5 hours; other GPv prefixes carry no hours and start at zero.
            var hours = double.Parse(parts[parts.Length - 1], CultureInfo.InvariantCulture);
            gp.mPlayingTime = TimeSpan.FromHours(hours > 0 ? hours : 0);
        } 
        else
        {
            gp.mPlayingTime = new TimeSpan();
        }
        gp.mLoadedTime = DateTime.Now;
        return gp;
    }

    #region Other methods
    public bool Dirty { get { return mDirty; } set { mDirty = value; } }
    #endregion

    #region Player data
    public string PlayerDataString
    {
        get { return PlayerData.current.PlayerDataToString(); }
    }
    public void SetPlayerData(string pData, string skins, string lvls)
    {
        PlayerData.current.ParsePlayerData(pData);
        PlayerData.current.ParseOwnedSkins(skins);
        PlayerData.current.ParseLevels(lvls);

        SaveLoadData.Save();

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public string PlayerSkinsString
    {
        get {
            return PlayerData.current.OwnedSkinsToString();
        }
    }
    public string PlayerLevelProgressString
    {
        get { return PlayerData.current.LevelsToString(); }
    }



    #endregion
}
