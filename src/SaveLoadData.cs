/*
 * Persists PlayerData.current and SkinData.current as BinaryFormatter files under
 * Application.persistentDataPath, one file each, and loads them back into those same static slots.
 * Save also flushes ObscuredPrefs, while the skin methods touch only their own file.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;

/// <summary>
/// Used to serialize player's saved data.
/// </summary>
public static class SaveLoadData {

    public static PlayerData data;
    static string dataName = "/saveData.dat";
    public static SkinData skinData;
    static string skinDataName = "/skinData.dat";

    public static void Save() {
        // The static data field is repointed to PlayerData.current, so it mirrors whatever was
        // last saved or loaded.
        data = PlayerData.current;
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream stream = File.Create(Application.persistentDataPath + dataName);

        formatter.Serialize(stream, data);

        stream.Close();

        ObscuredPrefs.Save();
    }

    public static void Load() {
        // When no file exists, PlayerData.current is left untouched and only a warning is logged.
        if (File.Exists(Application.persistentDataPath + dataName)) {
            BinaryFormatter formatter = new BinaryFormatter();
            using FileStream stream = File.Open(Application.persistentDataPath + dataName, FileMode.Open);
            data = (PlayerData)formatter.Deserialize(stream);

            stream.Close();
            
            PlayerData.current = data;
        } else {
            Debug.LogWarning("No save file data found at " + Application.persistentDataPath + dataName);
        }

    }

    public static void SaveSkinData() {
        Debug.Log("Start serialization for skin data");
        skinData = SkinData.current;
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream stream = File.Create(Application.persistentDataPath + skinDataName);

        formatter.Serialize(stream, skinData);
        Debug.Log("Serialized skindata, closing");
        stream.Close();
    }

    public static void LoadSkinData() {
        // Unlike Load, a missing skin file is silent, and SkinData.current keeps whatever it
        // already held.
        if (File.Exists(Application.persistentDataPath + skinDataName)) {
            Debug.Log("Loading skin data");
            BinaryFormatter formatter = new BinaryFormatter();
            using FileStream stream = File.Open(Application.persistentDataPath + skinDataName, FileMode.Open);
            skinData = (SkinData)formatter.Deserialize(stream);

            stream.Close();

            Debug.Log("Setting found data to current");
            SkinData.current = skinData;
        }
    }

    /// <summary>
    /// Deleting ObscuredPrefs and saving a new PlayerData overwrites saveData.dat; skinData.dat is
    /// not touched here.
    /// </summary>
    public static void ResetAllData() {
        //Deletes registries.
        ObscuredPrefs.DeleteAll();

        PlayerData.current = new PlayerData();
        Save();
    }
}
