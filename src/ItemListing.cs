/// <summary>
/// One purchase line: an Item id and how many of it.
/// </summary>
[System.Serializable]
public class ItemListing
{
	[RequireType(typeof(Item))]
	public ManagedEntryRef id;
	public int numberOfItems;
}
