using UnityEngine;

/// <summary>What the player does when the app starts: a fresh engine, the build's scenes, index 0.</summary>
public static class GameStart
{
    public static void Boot(string dataPath)
    {
        Host.Reset(dataPath);
        Scenes.Register();
        Host.SceneLoaded += s => Debug.Log("[scene " + s.name + " loaded]");
        Host.Start();
        Host.Frame();
    }
}
