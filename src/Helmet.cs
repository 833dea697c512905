/*
 * Helper component for a helmet skin. FindChildren looks up a child named "Head", takes that
 * child's SpriteRenderer sprite as the item's sprite and copies the transform's name into
 * itemName. The IAbstractEquipmentItem properties expose those fields to menus that read
 * equipment.
 */
using UnityEngine;
using System;

public class Helmet : MonoBehaviour, IAbstractEquipmentItem 
{
	public Sprite sprite;
	public int skinID = -1;
	public string itemName = "HELMET";
	
	public GameObject helmet;

	#region IEquipmentItems implementations
    public string ItemName
    {
        get { return itemName; }
    }

    public ItemType Type
    {
        get { return ItemType.Helmet; }
    }

    public Sprite EquipmentSprite
    {
        get
        {
            return sprite;
        }

        set
        {
            sprite = value;
        }
    }
    #endregion

	public void FindChildren()
	{
		try 
		{
			// If Find returns null, reading .gameObject throws NullReferenceException, which is
			// caught below. In that case sprite keeps its earlier value, but itemName is still
			// overwritten afterwards.
			helmet = transform.Find("Head").gameObject;
			sprite = helmet.GetComponent<SpriteRenderer>().sprite;
			Debug.Log("Skin parts assigned successfully! \nRemember to create a prefab of the skin in <color=GREEN>Resources/PlayerSkins/Helmets</color> folder.");
		} 
		catch(NullReferenceException)
		{
			Debug.Log("<color=#ff0000ff>ERROR:</color> A skin part was not found as a child of the transform! \nCheck the naming of the parts!");
		}

		itemName = transform.name;
	}
}
