/*
 * Holds two inspector values, fire strength and next color, and no behaviour.
 */
using UnityEngine;

public class PlayerFire : MonoBehaviour
{
    #region Values
    public float fireStrength = 500.0f;
    public Color nextColor = Color.red;
    #endregion
}
