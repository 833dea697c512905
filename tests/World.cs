using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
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

    /// <summary>Goes to level n as the map's play button does, for a player past the levels' jump and zoom
    /// tutorials, and waits out the start zoom.</summary>
    public static void PlayLevel(int n, string dataPath = null)
    {
        Boot(dataPath);
        foreach (int id in new[] { Scenes.JumpTutorialID, Scenes.ZoomTutorialID })
        {
            var done = new MenuEvent(id);
            done.SetAsCompleted();
            if (PlayerData.current.ReturnMenuEventByID(id) == null) PlayerData.current.AddMenuEvent(done);
        }
        LoadLevel(n);
        Host.Seconds(3);
    }

    /// <summary>Loads level n as the map's play button does.</summary>
    public static void LoadLevel(int n)
    {
        var game = s_GameController.gameControllerSingleton;
        game.currentLevelID = n;
        game.allowStartZoom = true;
        game.ChangeGameState(GameState.PreparingGame);
        SceneManager.LoadScene(n);
    }

    /// <summary>A drag from the screen's middle by drag, as Device.Drag moves it, then seconds of flight.</summary>
    public static void Jump(Vector2 drag, float seconds = 2.5f)
    {
        Host.Touches.Add(new Vector2(540, 900));
        for (int i = 0; i <= 10; i++)
        {
            Host.Touches[0] = new Vector2(540, 900) + drag * (i / 10f);
            Host.Frame();
        }
        Host.Touches.Clear();
        Host.Seconds(seconds);
    }

    public static GameObject Find(string name) => Host.Find(name);
    public static T Get<T>(string name) where T : Component => Host.Find(name).GetComponent<T>();
    public static bool Logged(string text) => Host.Log.Any(l => l.Contains(text));
    public static int Count(string text) => Host.Log.Count(l => l.Contains(text));
}
