/*
 * Describes one skin for display and, on menu copies, shows whether the player owns it. Start
 * takes the object's name as prefabName. For menu skins, child sprites are tinted white if that
 * name is among the bought skins, or black if not.
 */
using UnityEngine;

public class s_SkinDescription : MonoBehaviour
{

    public string prefabName;

    public string skinName ="Spacesuit";

    public string skinDescription = "A normal spacesuit used during deep space missions.";

    public ItemRarity skinRarity;

    public bool available;

    public bool menuSkin;

    public bool alwaysAvailable;

    private SpriteRenderer[] spriteRenderers;

    // Use this for initialization
    void Start()
    {
        // This name must match an entry in boughtSkinNames for ownership to be found.
        prefabName = transform.name;

        if (menuSkin)
        {
            spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
            ChangeSpriteColor();
        }
    }

    public bool IsAvailable()
    {
        return available;
    }

    public void ChangeSpriteColor()
    {
        // Always-available skins are marked as owned without any change to their colours.
        if (alwaysAvailable)
        {
            available = true;
        }
        else if(PlayerData.current.boughtSkinNames.Contains(prefabName))
        {
            available = true;
            foreach (SpriteRenderer renderer in spriteRenderers)
            {
                renderer.color = new Color(1, 1, 1, 1);
            }
        }
        else
        {
            available = false;
            foreach (SpriteRenderer renderer in spriteRenderers)
            {
                renderer.color = new Color(0, 0, 0, 1);
            }
        }
    }
}
