/// <summary>
/// Contract for equipment items that expose a name and their ItemType slot.
/// </summary>
public interface IAbstractEquipmentItem
{
    string ItemName { get; }
    ItemType Type { get; }
}
