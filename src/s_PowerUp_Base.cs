/*
 * Implements IAbstractPowerup with a six-second default cooldown held in plain fields. Its virtual
 * activation and charge methods only print a message, for subclasses to override. The cooldown
 * properties store values without checks, and nothing here counts the cooldown down.
 */
using UnityEngine;

/// <summary>
/// Base class for all powerups
/// </summary>
public class s_PowerUp_Base : MonoBehaviour, IAbstractPowerup {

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

    public virtual void ActivatePowerUp()
    {
        print("Power up was activated!");
    }

    public virtual void ActivatePowerUp(Vector2 pointOnScreen)
    {
        print("Power up was activated with a position!");
    }

    public virtual void UsePowerUpCharge()
    {
        print("Used a power up charge!");
    }


}
