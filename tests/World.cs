using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the player does, through the example's scenes, in a fresh save folder.</summary>
public static class World
{
    public static string NewSaveFolder() => Directory.CreateTempSubdirectory("game-test-").FullName;

    /// <summary>Starts the app (index 0) with the save in dataPath; a new folder is a new player.</summary>
    public static string Boot(string dataPath = null, int frames = 10)
    {
        dataPath ??= NewSaveFolder();
        Host.Echo = false;
        GameStart.Boot(dataPath);
        Host.Frames(frames);
        return dataPath;
    }

    /// <summary>Boots a new player who has watched the intro already, and runs to the menu.</summary>
    public static string BootToMenu()
    {
        string path = Boot();
        Assert.Equal("MainMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        return path;
    }

    public static GameObject Find(string name) => Host.Find(name);
    public static T Get<T>(string name) where T : Component => Host.Find(name).GetComponent<T>();
    public static bool Logged(string text) => Host.Log.Any(l => l.Contains(text));
    public static int Count(string text) => Host.Log.Count(l => l.Contains(text));
}
