/*
 * Builds the equipment menu from saved skin data. Start loads SkinData and turns the component off
 * if there is none. Otherwise it copies the folder paths before the three Setup methods run,
 * because LoadSkinFromResources prefixes each name with one of them. Each Setup method loads every
 * listed item prefab from Resources, loads the owned ones the same way, and then instantiates one
 * baseImage tile per found prefab under its panel, showing the item's sprite and name. A tile
 * whose prefab is not in the owned list is marked "(Locked)" and its button is disabled; ownership
 * is compared by prefab reference, not by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class s_EquipmentMenu : MonoBehaviour
{
    private string skinResourcePath;
    private string helmetPath;
    private string bodyPath;
    private string legsPath;

    public GameObject baseImage;

    public GameObject helmetPanel;
    public GameObject bodyPanel;
    public GameObject legsPanel;

    [NonSerialized]
    private SkinData skinData;
    /// <summary>
    /// Rebuilt on each Setup call. It can hold null entries for owned names whose prefab failed to
    /// load.
    /// </summary>
    public List<GameObject> ownedHelmets;
    public List<GameObject> ownedBodies;
    public List<GameObject> ownedLegs;

	/// <summary>
	/// Only prefabs that loaded are added here. These lists are appended to and never cleared in
	/// this class, so each Setup call adds to whatever they already hold and makes tiles for all of
	/// it.
	/// </summary>
	public List<GameObject> _allHelmetsGO = new List<GameObject>();
	public List<GameObject> _allBodiesGO = new List<GameObject>();
	public List<GameObject> _allLegsGO = new List<GameObject>();

    private void Start()
    {
        SaveLoadData.LoadSkinData();
        skinData = SkinData.current;

        // Without skin data the Setup methods would dereference a null skinData, so the component
        // disables itself and returns instead.
        if (skinData == null)
        {
            print("Skindata doesn't exist, equipment menu functionality is disabled.");
            this.enabled = false;
            return;
        }
        // Called before the Setup methods read skinData's name lists.
        skinData.PopulateSkinLists();

        skinResourcePath = SkinData.skinResourcePath;
        helmetPath = SkinData.helmetPath;
        bodyPath = SkinData.bodyPath;
        legsPath = SkinData.legsPath;

        SetupHelmetImages();
        SetupBodyImages();
        SetupLegsImages();
    }

    public void SetupHelmetImages()
    {
        foreach (string helmetName in skinData.allHelmets)
        {
            print("Searching for gameobject with name " + helmetName + " from " + helmetPath);
            GameObject helmetToAdd = LoadSkinFromResources(helmetName, ItemType.Helmet);
            print(helmetToAdd);
            if (helmetToAdd != null)
                _allHelmetsGO.Add(helmetToAdd);
            else
                Debug.LogWarning("<color=RED>HELMET SHOP ERROR:</color> Couldn't find gameobject " + helmetPath + helmetName);
        }

        ownedHelmets = new List<GameObject>();
        // Owned prefabs are loaded again from Resources. Resources.Load returns the same asset
        // object for the same path, which is what lets Contains below match them by reference.
        foreach (string ownedHelmetName in skinData.ownedHelmets)
        {
            ownedHelmets.Add(LoadSkinFromResources(ownedHelmetName, ItemType.Helmet));
        }

        foreach (GameObject helmet in _allHelmetsGO)
        {
            // The tile is created at the origin and then parented with worldPositionStays false,
            // so it takes coordinates local to the panel.
            GameObject newBaseImage = Instantiate(baseImage, Vector3.zero, Quaternion.identity);
            newBaseImage.transform.SetParent(helmetPanel.transform, false);

            Text textComponent = newBaseImage.GetComponentInChildren<Text>();
            // Puts the label back to unit scale relative to the tile; the tile's own 0.5 scale set
            // below still shrinks both.
            textComponent.transform.localScale = Vector3.one;
            Image imageComponent = newBaseImage.GetComponent<Image>();
            Button buttonComponent = newBaseImage.GetComponent<Button>();

            Helmet equipmentItem = helmet.GetComponent<Helmet>();

            imageComponent.sprite = equipmentItem.sprite;
            textComponent.text = equipmentItem.ItemName;
            newBaseImage.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

            // Example: allHelmets lists A and B and ownedHelmets only A. Both tiles appear, but
            // B's label gets "\n(Locked)" appended and its button stops being interactable.
            if(!ownedHelmets.Contains(helmet))
            {
                textComponent.text += "\n(Locked)";
                print("Helmet " + helmet.name + " not owned.");
                buttonComponent.interactable = false;
            }
        }
    }

    /// <summary>
    /// Same three-pass flow as SetupHelmetImages, using allBodies, ownedBodies, bodyPanel and the
    /// Body component. Unlike the helmet and legs versions, it does not log the search path before
    /// loading.
    /// </summary>
    public void SetupBodyImages()
    {
        foreach (string bodyName in skinData.allBodies)
        {
            GameObject bodyToAdd = LoadSkinFromResources(bodyName, ItemType.Body);
            print(bodyToAdd);
            if (bodyToAdd != null)
                _allBodiesGO.Add(bodyToAdd);
            else
                Debug.LogWarning("<color=RED>BODY SHOP ERROR:</color> Couldn't find gameobject " + bodyPath + bodyName);
        }

        ownedBodies = new List<GameObject>();
        foreach (string ownedBodyName in skinData.ownedBodies)
        {
            ownedBodies.Add(LoadSkinFromResources(ownedBodyName, ItemType.Body));
        }

        foreach (GameObject body in _allBodiesGO)
        {
            GameObject newBaseImage = Instantiate(baseImage, Vector3.zero, Quaternion.identity);
            newBaseImage.transform.SetParent(bodyPanel.transform, false);

            Text textComponent = newBaseImage.GetComponentInChildren<Text>();
            textComponent.transform.localScale = Vector3.one;
            Image imageComponent = newBaseImage.GetComponent<Image>();
            Button buttonComponent = newBaseImage.GetComponent<Button>();

            Body equipmentItem = body.GetComponent<Body>();

            imageComponent.sprite = equipmentItem.sprite;
            textComponent.text = equipmentItem.ItemName;
            newBaseImage.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

            if (!ownedBodies.Contains(body))
            {
                textComponent.text += "\n(Locked)";
                print("Body " + body.name + " not owned.");
                buttonComponent.interactable = false;
            }
        }
    }

    /// <summary>
    /// Same flow for legs. Each tile's sprite is the Legs component's sprite, which FindChildren
    /// takes from the left leg.
    /// </summary>
    public void SetupLegsImages()
    {
        foreach (string legsName in skinData.allLegs)
        {
            print("Searching for gameobject with name " + legsName + " from " + legsPath);
            GameObject legsToAdd = LoadSkinFromResources(legsName, ItemType.Legs);
            print(legsToAdd);
            if (legsToAdd != null)
                _allLegsGO.Add(legsToAdd);
            else
                Debug.LogWarning("<color=RED>LEGS SHOP ERROR:</color> Couldn't find gameobject " + legsPath + legsName);
        }

        ownedLegs = new List<GameObject>();
        foreach (string ownedLegsName in skinData.ownedLegs)
        {
            ownedLegs.Add(LoadSkinFromResources(ownedLegsName, ItemType.Legs));
        }

        foreach (GameObject legs in _allLegsGO)
        {
            GameObject newBaseImage = Instantiate(baseImage, Vector3.zero, Quaternion.identity);
            newBaseImage.transform.SetParent(legsPanel.transform, false);

            Text textComponent = newBaseImage.GetComponentInChildren<Text>();
            textComponent.transform.localScale = Vector3.one;
            Image imageComponent = newBaseImage.GetComponent<Image>();
            Button buttonComponent = newBaseImage.GetComponent<Button>();

            Legs equipmentItem = legs.GetComponent<Legs>();

            imageComponent.sprite = equipmentItem.sprite;
            textComponent.text = equipmentItem.ItemName;
            newBaseImage.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

            if (!ownedLegs.Contains(legs))
            {
                textComponent.text += "\n(Locked)";
                print("Legs " + legs.name + " not owned.");
                buttonComponent.interactable = false;
            }
        }
    }

    /// <summary>
    /// Maps the item type to its folder path and loads path + name as a GameObject. Any type other
    /// than Helmet, Body or Legs leaves the prefix empty, so the bare name is loaded.
    /// </summary>
    private GameObject LoadSkinFromResources(string name, ItemType type)
    {
        string itemPath = string.Empty;
        if (type == ItemType.Helmet)
        {
            itemPath = helmetPath;
        }
        if (type == ItemType.Body)
        {
            itemPath = bodyPath;
        }
        if (type == ItemType.Legs)
        {
            itemPath = legsPath;
        }

        // The "as GameObject" cast gives null both when nothing exists at the path and when the
        // asset there is not a GameObject; callers treat null as not found.
        var result = Resources.Load(itemPath + name) as GameObject;
        print("Found gameobject " + result);
        return result;
    }
}
