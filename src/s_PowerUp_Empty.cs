/*
 * Satisfies IAbstractPowerup with the same six-second cooldown fields as s_PowerUp_Base, but with
 * empty, non-virtual activation and charge methods. It can fill a powerup slot without doing or
 * printing anything.
 */
using UnityEngine;

/// <summary>
/// Powerup that does nothing
/// </summary>
public class s_PowerUp_Empty : MonoBehaviour, IAbstractPowerup
{

    private float _coolDownLeft;
    private float _coolDownInSeconds = 6;
    private bool _onCooldown = false;

    public float CooldownInSeconds
    {
        get { return _coolDownInSeconds; }
        set { _coolDownInSeconds = value; }
    }

    public float CooldownLeft
    {
        get { return _coolDownLeft; }
        set { _coolDownLeft = value; }
    }

    public bool OnCooldown
    {
        get { return _onCooldown; }
        set { _onCooldown = value; }
    }

    public void ActivatePowerUp()
    {

    }

    public void ActivatePowerUp(Vector2 pointOnScreen)
    {

    }

    public void UsePowerUpCharge()
    {

    }
}
