/*
 * Holds inspector references, a skin price and owned-skin flags for a skin shop; Start is empty,
 * so the component only stores these values.
 */
using UnityEngine;
using UnityEngine.UI;

public class s_CharacterShop : MonoBehaviour
{

	public s_ShopController shopController;
	public s_PlayerCharacterSkin playerMenu;
	public s_PlayerCharacterSkin playerShop;
	public UnityEngine.UI.Button randomBuyButton;
	public UnityEngine.UI.Text scrapText;
	public UnityEngine.UI.Text skinCostText;
	public UnityEngine.UI.Button[] characterSkins;
	public int skinCost;
	private int equippedSkin = 0;
	public bool[] boughtSkins = new bool[8];
	void Start()
	{
	}
}
