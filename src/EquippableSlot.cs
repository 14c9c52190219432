/// <summary>
/// A slot that holds one equipped item (the ship, the decal), and the item it starts with.
/// </summary>
[System.Serializable]
public class EquippableSlot : ManagedEntry
{
	[RequireType(typeof(EquippableItem))]
	public ManagedEntryRef defaultItem;
}
