/*
 * Keeps two currency balances and per-item counts keyed by item id, plus a running total of every
 * item bought. Currency changes raise the static CurrencyUpdated event, and item prices, levels
 * and definitions come from JsonManager's entry tables. AddDefaults, Load and Save move all of it
 * through the Saveable dictionary, with both item tables flattened to colon-separated strings.
 */
using System;
using System.Collections.Generic;

public class SimpleInventoryManager : InventoryManager
{
    private int _baseCurrency;
    private int _premiumCurrency;

    /// <summary>
    /// Every assignment raises CurrencyUpdated, including the ones made in AddDefaults and Load.
    /// </summary>
    internal override int baseCurrency
    {
        get { return _baseCurrency; }
        set
        {
            _baseCurrency = value;
            if (CurrencyUpdated != null)
                CurrencyUpdated();
        }
    }

    internal override int premiumCurrency
    {
        get { return _premiumCurrency; }
        set
        {
            _premiumCurrency = value;
            if (CurrencyUpdated != null)
                CurrencyUpdated();
        }
    }

    Dictionary<int, int> inventory = new Dictionary<int, int>();
    Dictionary<int, int> purchases = new Dictionary<int, int>();

    /// <summary>
    /// Static, so listeners hear changes from any instance.
    /// </summary>
    public static event System.Action CurrencyUpdated;

    /// <summary>
    /// Each listing is added to both the current inventory and the purchase totals; an id not seen
    /// before starts at the listing's count.
    /// </summary>
    void AddItemListing(ItemListing[] items)
    {
        //apply
        foreach (var item in items)
        {
            if (inventory.ContainsKey((int)item.id))
                inventory[(int)item.id] += item.numberOfItems;
            else
                inventory[(int)item.id] = item.numberOfItems;

            if (purchases.ContainsKey((int)item.id))
                purchases[(int)item.id] += item.numberOfItems;
            else
                purchases[(int)item.id] = item.numberOfItems;
        }
    }

    internal override bool AttemptPurchase(int baseCurrencyCost, int premiumCurrencyCost, ItemListing[] items)
    {
        bool allowed = false;

        // Each nonzero cost is checked and charged on its own, and each cost charged adds the
        // items once. With 100 base and 2 premium, costs of 50 and 5 charge only the 50, add the
        // items and return true.
        if (baseCurrencyCost != 0 && baseCurrencyCost <= baseCurrency)
        {
            AnalyticsManager.IncrementKey("InGameCurrencyPurchase");
            baseCurrency -= baseCurrencyCost;
            AddItemListing(items);
            allowed = true;
        }
        if (premiumCurrencyCost != 0 && premiumCurrencyCost <= premiumCurrency)
        {
            premiumCurrency -= premiumCurrencyCost;
            AddItemListing(items);
            allowed = true;
        }

        // Both costs at zero means the items are free.
        if (baseCurrencyCost == 0 && premiumCurrencyCost == 0)
        {
            AddItemListing(items);
            allowed = true;
        }

        // Only a successful purchase raises the event and saves.
        if (allowed)
        {
            if (CurrencyUpdated != null)
                CurrencyUpdated();
            SaveDataInterface.Save();
        }

        return allowed;
    }

    internal override Dictionary<int, int> GetItems()
    {
        // Returns the live dictionary, so a caller's changes alter the inventory.
        return inventory;
    }

    internal override int GetItemCount(int item)
    {
        if (inventory.ContainsKey(item))
            return inventory[item];
        else
            return 0;
    }

    internal override int GetCountItemCost(int item)
    {
        if (JsonManager.ManagedEntriesDictionary[typeof(PurchasableCountEntry)].ContainsKey(item))
        {
			var entry = JsonManager.ManagedEntriesDictionary[typeof(PurchasableCountEntry)][item] as PurchasableCountEntry;
            if (entry != null)
                return entry.baseCurrencyCost;
        }

        return 0;
    }

    internal override int GetUpgradableItemLevel(int item)
    {
		if (JsonManager.ManagedEntriesDictionary[typeof(UpgradableItemEntry)].ContainsKey(item))
        {
			var entry = JsonManager.ManagedEntriesDictionary[typeof(UpgradableItemEntry)][item] as UpgradableItemEntry;
            if (entry != null)
                return entry.GetLevelIndex();
        }

        return 0;
    }

	/// <summary>
	/// Get the UpgradableItemEntry for a given item
	/// UpgradableItemEntry contains everything a call to
	/// GetUpgradableItemLevel would, with the exception of the current level being fixed.
	/// Meaning entry.GetLevelIndex() == GetUpgradableItemLevel(item)
	/// 
	/// but more importantly, the ItemEntry returned can be checked to see if
	/// it is unlocked, since locking info is not part of this call.
	/// </summary>
	internal override UpgradableItemEntry GetUpgradableItemEntry(int item)
    {
		if (JsonManager.ManagedEntriesDictionary[typeof(UpgradableItemEntry)].ContainsKey(item))
        {
			var entry = JsonManager.ManagedEntriesDictionary[typeof(UpgradableItemEntry)][item] as UpgradableItemEntry;
            if (entry != null)
                return entry;
        }

        return null;
    }

    internal override int GetMinimumItemLevel()
    {
        // 100 means no entry seen yet: levels 3, 1 and 4 give 1, while an empty table, or one with
        // every level at 100 or above, gives 0.
        int result = 100;
        Dictionary<int, ManagedEntry> dict = JsonManager.ManagedEntriesDictionary[typeof(UpgradableItemEntry)];
        foreach (ManagedEntry me in dict.Values)
        {
            UpgradableItemEntry entry = me as UpgradableItemEntry;
            if (entry != null)
            {
                if (entry.GetLevelIndex() < result)
                {
                    result = entry.GetLevelIndex();
                }
            }
        }
        return result == 100 ? 0 : result;
    }

    internal override int GetNextUpgradeCost(int item)
    {
        if (JsonManager.ManagedEntriesDictionary[typeof(UpgradableItemEntry)].ContainsKey(item))
        {
			var entry = JsonManager.ManagedEntriesDictionary[typeof(UpgradableItemEntry)][item] as UpgradableItemEntry;
            if (entry != null)
                return entry.GetNextUpgradeCost();
        }

        return 0;
    }

    internal override ManagedEntry GetItem(int item)
    {
        // An unowned item returns null even when a definition exists; an id stored with count 0
        // still counts as owned.
        if (!inventory.ContainsKey(item))
            return null;

        if (JsonManager.ManagedEntriesDictionary[typeof(ManagedEntry)].ContainsKey(item))
            return JsonManager.ManagedEntriesDictionary[typeof(ManagedEntry)][item];
        else
            return null;
    }

    internal override void SetItemCount(int item, int count)
    {
        // Writes the count directly, with no event and no save, and leaves the purchase totals
        // alone.
        inventory[item] = count;
    }

    internal void AddItems(int item, int count)
    {
        SetItemCount(item, GetItemCount(item) + count);
    }

    /// <summary>
    /// Each key and each value is followed by a colon, so a table holding 5→2 and 7→1 gives
    /// "5:2:7:1:" in enumeration order.
    /// </summary>
    string DictionaryToString(Dictionary<int, int> d)
    {
        string result = string.Empty;
        foreach (var item in d)
        {
            result += item.Key;
            result += ":";
            result += item.Value;
            result += ":";
        }

        return result;
    }

    Dictionary<int, int> StringToDictionary(string s)
    {
        // RemoveEmptyEntries drops the trailing empty piece, and an empty string gives an empty
        // dictionary. Pieces must come in pairs, and a repeated id makes Add throw.
        string[] itemsCounts = s.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

        Dictionary<int, int> result = new Dictionary<int, int>();
        for (int i = 0; i < itemsCounts.Length; i += 2)
            result.Add(int.Parse(itemsCounts[i]), int.Parse(itemsCounts[i + 1]));

        return result;
    }

    public override void AddDefaults()
    {
        base.AddDefaults();

        int bC, pC;
        // Starting item counts and both starting balances come from the base class's default
        // inventory.
        inventory = InventoryManager.GetDefaultInventory(out bC, out pC);
        purchases = new Dictionary<int, int>();

        baseCurrency = bC;
        premiumCurrency = pC;

        AddDictionaryValue("baseCurrency", baseCurrency);
        AddDictionaryValue("premiumCurrency", premiumCurrency);

        AddDictionaryValue("inventory", DictionaryToString(inventory));
        AddDictionaryValue("purchased", DictionaryToString(purchases));
    }

    public override void Load()
    {
        base.Load();
        // The casts expect ints, which is how AddDefaults and Save store these values.
        baseCurrency = (int)GetDictionaryValue("baseCurrency");
        premiumCurrency = (int)GetDictionaryValue("premiumCurrency");
        inventory = StringToDictionary((string)GetDictionaryValue("inventory"));
        purchases = StringToDictionary((string)GetDictionaryValue("purchased"));
    }

    public override void Save()
    {
        base.Save();
        this.SetDictionaryValue("baseCurrency", baseCurrency);
        this.SetDictionaryValue("premiumCurrency", premiumCurrency);
        this.SetDictionaryValue("inventory", DictionaryToString(inventory));
        this.SetDictionaryValue("purchased", DictionaryToString(purchases));
    }

    #region deprecated
    /// <summary>
    /// The deprecated members go through the properties, so they still raise CurrencyUpdated.
    /// </summary>
    [Obsolete("Please use baseCurrency instead")]
    public override void AddBaseCurrency(int amount)
    {
        baseCurrency += amount;
    }
    [Obsolete("Please use premiumCurrency instead")]
    public override void AddPremiumCurrency(int amount)
    {
        premiumCurrency += amount;
    }
    [Obsolete("Please use baseCurrency instead")]
    public override int GetBaseCurrency()
    {
        return baseCurrency;
    }
    [Obsolete("Please use premiumCurrency instead")]
    public override int GetPremiumCurrency()
    {
        return premiumCurrency;
    }
    #endregion
}
