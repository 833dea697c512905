/*
 * Legs counterpart of the helmet skin helper. FindChildren resolves the "LLeg" and "RLeg"
 * children, uses the left leg's sprite as the item's icon and sets itemName from the transform
 * name, which ItemName then exposes.
 */
using UnityEngine;
using System;

public class Legs : MonoBehaviour, IAbstractEquipmentItem 
{
	//User set variables
	public Sprite sprite;
	public int skinID = -1;
	public string itemName = "LEGS";
	
	public GameObject leftLeg;
	public GameObject rightLeg;

	#region IEquipmentItem
    public string ItemName
    {
        get { return itemName; }
    }
    public ItemType Type
    {
        get { return ItemType.Legs; }
    }
    #endregion

    public void FindChildren()
	{
		try 
		{
			leftLeg = transform.Find("LLeg").gameObject;
			// The sprite is read only after both legs are found, so a missing "RLeg" throws before
			// sprite changes.
			rightLeg = transform.Find("RLeg").gameObject;
			Debug.Log("Skin parts assigned successfully! \nRemember to create a prefab of the skin in <color=GREEN>Resources/PlayerSkins/Legs</color> folder.");

			sprite = leftLeg.GetComponent<SpriteRenderer>().sprite;
		} 
		catch(NullReferenceException)
		{
			Debug.Log("<color=#ff0000ff>ERROR:</color> A skin part was not found as a child of the transform! \nCheck the naming of the parts!");
		}

		itemName = transform.name;
	}
}
