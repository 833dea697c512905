/// <summary>
/// Power-up kinds: Jetpack, OrbitTool, ScrapMagnet and ScrapBoost, numbered 0 to 3.
/// </summary>
public enum PowerUpType
{
    Jetpack,
    OrbitTool,
    ScrapMagnet,
    ScrapBoost
}
