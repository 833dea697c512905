/// <summary>
/// Reasons a player can die; None is first, so it is value 0 and what an unset CauseOfDeath holds.
/// </summary>
public enum CauseOfDeath
{
    None,
    Oxygen,
    Burn,
    Boundary,
    Projectile,
    Laser,
    Shock,
    PhaseBurn
}
