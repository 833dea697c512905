using UnityEngine;

/// <summary>
/// Named by s_MenuLevelPlanet's collision event; it has no members of its own.
/// </summary>
public class s_LevelPlanetController : MonoBehaviour
{
}
