/*
 * Contract for power-ups that track cooldown state and can activate either plainly or at a Vector2
 * point.
 */
using UnityEngine;
public interface IAbstractPowerup
{
    float CooldownInSeconds { get; set; }
    float CooldownLeft { get; set; }
    bool OnCooldown { get; set; }

    void ActivatePowerUp();
    void ActivatePowerUp(Vector2 pointInSpace);
    void UsePowerUpCharge();
}
