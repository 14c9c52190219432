/*
 * Abstract base for the saved inventory. Subclasses hold the two currencies and the item counts
 * and decide purchases. This class adds a one-item purchase shortcut and builds a new player's
 * starting items from the equipment slots' default items.
 */
using System.Collections.Generic;

/// <summary>
/// The player's currencies and items, saved with the game.
/// </summary>
public abstract class InventoryManager : Saveable
{
	public static InventoryManager instance
	{
		get { return Singleton<InventoryManager>.instance; }
	}

	internal abstract int baseCurrency { get; set; }
	internal abstract int premiumCurrency { get; set; }

	internal abstract bool AttemptPurchase(int baseCurrencyCost, int premiumCurrencyCost, ItemListing[] items);
	internal abstract Dictionary<int, int> GetItems();
	internal abstract int GetItemCount(int item);
	internal abstract int GetCountItemCost(int item);
	internal abstract int GetUpgradableItemLevel(int item);
	internal abstract UpgradableItemEntry GetUpgradableItemEntry(int item);
	internal abstract int GetMinimumItemLevel();
	internal abstract int GetNextUpgradeCost(int item);
	internal abstract ManagedEntry GetItem(int item);
	internal abstract void SetItemCount(int item, int count);

	[System.Obsolete("Please use baseCurrency instead")]
	public abstract void AddBaseCurrency(int amount);
	[System.Obsolete("Please use premiumCurrency instead")]
	public abstract void AddPremiumCurrency(int amount);
	[System.Obsolete("Please use baseCurrency instead")]
	public abstract int GetBaseCurrency();
	[System.Obsolete("Please use premiumCurrency instead")]
	public abstract int GetPremiumCurrency();

	/// <summary>
	/// Buys one of the item, as the listing form does.
	/// </summary>
	internal bool AttemptPurchase(int baseCurrencyCost, int premiumCurrencyCost, int itemId)
	{
		ItemListing listing = new ItemListing();
		listing.id = itemId;
		listing.numberOfItems = 1;
		// Hands the one-entry array to the abstract array overload and returns its result
		// unchanged.
		return AttemptPurchase(baseCurrencyCost, premiumCurrencyCost, new ItemListing[] { listing });
	}

	/// <summary>
	/// A new player's items: one of each equipment slot's default item, and no currency.
	/// </summary>
	public static Dictionary<int, int> GetDefaultInventory(out int baseCurrency, out int premiumCurrency)
	{
		baseCurrency = 0;
		premiumCurrency = 0;
		Dictionary<int, int> items = new Dictionary<int, int>();
		// Reads the same EQUIPMENT_SLOTS data that EquipmentManager.AddDefaults equips, so the
		// starting items match the starting equipment.
		foreach (EquippableSlot slot in ((EquipmentData)JsonManager.JsonData[JsonAssetDictionary.EQUIPMENT_SLOTS]).entries)
		{
			// The ManagedEntryRef converts to an int item id for the key. If two slots share a
			// default item, its count is still 1, not 2.
			items[slot.defaultItem] = 1;
		}
		return items;
	}
}
