/// <summary>
/// Planet behaviour categories; Normal is 0 and so the default value.
/// </summary>
public enum PlanetType
{
    Normal,
    Destructive,
    Shooting,
    Deadly,
    DeadlyNShooting,
    Asteroid,
    BlackHole,
    Repel,
    Wall
}
