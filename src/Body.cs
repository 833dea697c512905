/*
 * Gathers a skin's named child parts into its fields, takes the sprite from the Body part, and
 * reports the skin as a body item named after its GameObject. FindChildren only works on an object
 * whose children carry exactly the names it looks up.
 */
using System;
using UnityEngine;

public class Body : MonoBehaviour, IAbstractEquipmentItem
{
    public Sprite sprite;

    public GameObject bodyObject;
    public GameObject LShoulderObject;
    public GameObject LArmObject;
    public GameObject RShoulderObject;
    public GameObject RArmObject;
    public GameObject antennaBottomObject;
    public GameObject antennaTopObject;
    public GameObject backpackObject;

    public int skinID = -1;
    public string itemName = "BODY";

    public string ItemName
    {
        get
        {
            return this.itemName;
        }
    }

    public ItemType Type
    {
        get
        {
            return ItemType.Body;
        }
    }

    public void FindChildren()
    {

        // Transform.Find returns null for a missing child, so reading .gameObject throws
        // NullReferenceException. Fields assigned before that point keep their new values, and
        // sprite is left unset.
        try
        {
            bodyObject = transform.Find("Body").gameObject;
            LShoulderObject = transform.Find("LShoulder").gameObject;
            LArmObject = transform.Find("LArm").gameObject;
            RArmObject = transform.Find("RArm").gameObject;
            RShoulderObject = transform.Find("RShoulder").gameObject;
            backpackObject = transform.Find("backpack").gameObject;
            antennaTopObject = transform.Find("antenna_top").gameObject;
            antennaBottomObject = transform.Find("antenna_bottom").gameObject;

            Debug.Log("Skin parts assigned successfully! \nRemember to create a prefab of the skin in <color=GREEN>Resources/PlayerSkins/Bodies</color> folder.");

            sprite = bodyObject.GetComponent<SpriteRenderer>().sprite;
        }
        catch (NullReferenceException)
        {
            Debug.Log("<color=#ff0000ff>ERROR:</color> A skin part was not found as a child of the transform! \nCheck the naming of the parts!");
        }

        // This runs even when a part was missing, so the item name always follows the object's
        // name.
        itemName = this.transform.name;
    }


}
