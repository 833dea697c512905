using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Swaps the player's visible body for a skin prefab loaded from Resources and saves the choice.
/// </summary>
public class s_PlayerSkin : MonoBehaviour
{
    #region Values
    //Skin management
    private PlayerData saveData;
    private Animator anim;
    public GameObject equippedSkin;
    private static string skinResourcePath = "PlayerSkins/";
    private string equippedSkinName = "skin_baseRed";

    public bool disableTrailRenderer;
    #endregion

    
    void Start()
    {
        saveData = PlayerData.current;
        anim = GetComponent<Animator>();

        // Empty or null saved names fall back to equippedSkinName inside the loader.
        EquipSkin(LoadSkinFromResources(PlayerData.current.GetEquippedSkinName()));

        if (disableTrailRenderer)
        {
            TrailRenderer[] renderers = GetComponentsInChildren<TrailRenderer>();

            foreach (TrailRenderer r in renderers)
            {
                r.enabled = false;
            }
        }
    }

    public void LoadAndEquipSkin(string skinName)
    {
        EquipSkin(LoadSkinFromResources(skinName));
    }

    //Skin management
    //where skin property the saved property for the current skin will be accessed in the loadskin method
    public void LoadSavedSkin()
    {
        EquipSkin(LoadSkinFromResources(saveData.GetEquippedSkinName()));
    }

    public void DisableTrailRenderer()
    {
        TrailRenderer[] renderers = GetComponentsInChildren<TrailRenderer>();

        foreach (TrailRenderer r in renderers)
        {
            r.enabled = false;
        }
    }

    public void EnableTrailRenderer()
    {
        TrailRenderer[] renderers = GetComponentsInChildren<TrailRenderer>();

        foreach (TrailRenderer r in renderers)
        {
            r.enabled = true;
        }
    }

    public void ClearTrailRenderer()
    {
        TrailRenderer[] renderers = GetComponentsInChildren<TrailRenderer>();

        foreach (TrailRenderer r in renderers)
        {
            r.Clear();
        }
    }

    //equip method to equip the skin, sets current skin
    public void EquipSkin(GameObject newSkin)
    {

        // A skin that was not found leaves the current body and saved choice unchanged.
        if (newSkin != null)
        {
            // Taken from the prefab before the instance is renamed "Body", so the saved name
            // matches a loadable resource.
            equippedSkinName = newSkin.name; // Get name to store in save file later.

            //spawning and managing player skin
            GameObject body = Instantiate(newSkin); //instantiates the new skin
            body.transform.position = transform.position; //positioning of the new body
            body.transform.rotation = transform.rotation; //new body rotation
            // equippedSkin must already be assigned; the first swap destroys it.
            Destroy(equippedSkin.gameObject); //destroys the old body
            equippedSkin = body;
            equippedSkin.transform.SetParent(transform);
            equippedSkin.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            // The Animator finds the body by the name "Body", so every skin instance gets this
            // name.
            equippedSkin.name = "Body"; //sets the prefab instance name to body for prefab animation usage
            //skin managing

            SaveCurrentSkin();

            //Rebind animation so player doesn't start in void scale-state.
            StartCoroutine(RebindAnimation());
        }
    }

    public IEnumerator RebindAnimation()
    {
        // Rebinding waits until end of frame, after the new body is parented and named.
        yield return new WaitForEndOfFrame();
        anim.Rebind();
    }

    GameObject LoadSkinFromResources(string name)
    {
        // An empty name loads the currently equipped skin, for example "skin_baseRed" before any
        // save is read.
        if (name == null || name.Equals(string.Empty))
        {
            //No name was specified. Load saved skin.
            return (Resources.Load(skinResourcePath + equippedSkinName) as GameObject);
        }
        else
        {
            //Specific name parameter was send. Check resources for a skin with that name.
            GameObject result = (Resources.Load(skinResourcePath + name) as GameObject);
            if (result != null)
            {
                //found the skin in resources.
                return result;
            }
            else
            {
                //Could not find matching skin in resources.
                Debug.LogError("Could not find skin with name " + name + "!");
                // Callers receive null, which EquipSkin ignores.
                return null;
            }
        }
    }

    void ResetSkin()
    {
        GameObject defaultSkin = LoadSkinFromResources("skin_baseRed");
        EquipSkin(defaultSkin);
    }

    void SaveCurrentSkin()
    {
        PlayerData.current.SetEquippedSkinName(equippedSkinName); // Set the new equipped skin.
        // Every successful equip writes the save file immediately.
        SaveLoadData.Save();
    }
}
