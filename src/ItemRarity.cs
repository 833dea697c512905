/// <summary>
/// Item rarity tiers in ascending order, Common 0 to UltraRare 3.
/// </summary>
public enum ItemRarity
{
    Common,
    Uncommon,
    Rare,
    UltraRare
}
