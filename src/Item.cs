/// <summary>
/// Anything the inventory counts: consumables, upgrade tiers, equippable items.
/// </summary>
[System.Serializable]
public class Item : ManagedEntry
{
}
