/*
 * Maps a player's cause of death to one of five message strings set in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class s_DeathTexts : MonoBehaviour {
    public string BoundaryText;
    public string BurnText;
    public string OxygenText;
    public string ProjectileText;
    public string DefaultText;

    public string GetDeathString(CauseOfDeath playerCauseOfDeath)
    {
        string text;
        switch (playerCauseOfDeath)
        {
            case CauseOfDeath.Boundary:
                text = BoundaryText;
                break;
            case CauseOfDeath.Burn:
                text = BurnText;
                break;
            case CauseOfDeath.Oxygen:
                text = OxygenText;
                break;
            case CauseOfDeath.Projectile:
                text = ProjectileText;
                break;
            // Every CauseOfDeath value not matched above falls back to DefaultText, so the method
            // always returns one of the five fields.
            default:
                text = DefaultText;
                break;
        }
        return text;
    }

}
