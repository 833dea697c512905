using UnityEngine;

/// <summary>
/// Per-level settings on the level's SceneInfo object.
/// </summary>
public class s_SceneController : MonoBehaviour
{
    /// <summary>
    /// Minutes after collection before a level's scrap resets; zero or less turns the reset timer off.
    /// </summary>
    public float scrapResetTime;
}
