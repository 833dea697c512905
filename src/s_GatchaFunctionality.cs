using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The skin gacha: draws a rarity, then one skin of it the player does not own yet, adds it to the
/// bought skins, saves and shows it at the spawn point until HideSkin.
/// </summary>
public class s_GatchaFunctionality : MonoBehaviour
{
    public s_SkinSelectionMenu skinSelectionMenu;
    public Transform skinSpawnPoint;
    public List<string> gatchaSkins = new List<string>();
    public s_RandomItemRarity randomItemRarity;
    private GameObject shownSkin;
    private static string skinResourcePath = "PlayerSkins/";

    /// <summary>
    /// Fills the draw list with every known skin that is not bought yet.
    /// </summary>
    public void AddSkinstoGatcha()
    {
        gatchaSkins = new List<string>();
        foreach (string skinName in PlayerData.current.allSkinNames)
        {
            if (!PlayerData.current.boughtSkinNames.Contains(skinName))
            {
                gatchaSkins.Add(skinName);
            }
        }
    }

    /// <summary>
    /// With every skin owned nothing is drawn. The rarity follows the scrap find chances; with no
    /// unowned skin of it left, any unowned skin is drawn. The skin menu jumps to newSkinName when
    /// the player comes back from the gacha.
    /// </summary>
    public void UnlockSkin()
    {
        if (gatchaSkins.Count == 0)
        {
            return;
        }

        ItemRarity rarity = randomItemRarity.RandomRarity(false);
        List<string> drawable = new List<string>();
        foreach (s_SkinDescription skin in skinSelectionMenu.GetComponentsInChildren<s_SkinDescription>(true))
        {
            if (skin.skinRarity == rarity && gatchaSkins.Contains(skin.name))
            {
                drawable.Add(skin.name);
            }
        }
        if (drawable.Count == 0)
        {
            drawable = gatchaSkins;
        }

        string skinName = drawable[UnityEngine.Random.Range(0, drawable.Count)];
        gatchaSkins.Remove(skinName);

        PlayerData.current.boughtSkinNames.Add(skinName);
        SaveLoadData.Save();

        skinSelectionMenu.newSkinName = skinName;
        ShowSkin(skinName);
    }

    void ShowSkin(string skinName)
    {
        HideSkin();
        GameObject skinPrefab = Resources.Load(skinResourcePath + skinName) as GameObject;
        if (skinPrefab != null)
        {
            shownSkin = Instantiate(skinPrefab, skinSpawnPoint.position, Quaternion.identity);
            shownSkin.transform.SetParent(skinSpawnPoint);
        }
    }

    public void HideSkin()
    {
        if (shownSkin != null)
        {
            Destroy(shownSkin);
            shownSkin = null;
        }
    }
}
