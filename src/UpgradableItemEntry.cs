/*
 * Defines a store row for an item with a fixed sequence of upgrade levels, where each level is a
 * separate inventory item with its own cost and description. GetLevelIndex finds the first level
 * the player does not own, and both Refresh and the click callback work from that index. Refresh
 * shows the next level's price and description, or a fixed description with no price once every
 * level is owned. It also lights one upgradeN marker per owned level. A click buys the next level,
 * raises UpgradableItemPurchased, reports analytics and refreshes the list.
 */
using System.Collections.Generic;

[System.Serializable]
public class UpgradableItemPartialEntry
{
	[RequireType(typeof(Item))]
	[DefaultNameField]
	public ManagedEntryRef item;

	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef descriptionEntry;

	public int baseCurrencyCost;
}

[System.Serializable]
public class UpgradableItemEntry : InGamePurchasableData
{
	[RequireType(typeof(LocalizedStringEntry))]
	[DefaultNameField]
	public ManagedEntryRef headerEntry;

	[RequireType(typeof(UnityEngine.Texture2D))]
	public AssetManagerRef icon;

	/// <summary>
	/// Defaults to an empty array, so an entry with no levels counts as fully upgraded:
	/// GetLevelIndex returns 0, which equals Length.
	/// </summary>
	public UpgradableItemPartialEntry[] individualItems = new UpgradableItemPartialEntry[0];

	/// <summary>
	/// Static, so it is raised after a successful level purchase from any entry.
	/// </summary>
	public static event System.Action UpgradableItemPurchased;

	protected override UnityEngine.Transform CreateIfValid()
	{
		return Pool.Instantiate(AssetManager.instance.GetAsset<UnityEngine.Transform>("UpgradableItemEntry"));
	}

	public override void Refresh(UnityEngine.Transform t)
	{
		int levelIndex = GetLevelIndex();

		ManagedEntryRef descriptionEntry;
		string priceString = string.Empty;
		string moneyIconString = string.Empty;
		// levelIndex equals Length only when every level is owned. This branch avoids indexing
		// individualItems and uses a fixed description ref instead.
		if(levelIndex == individualItems.Length)
		{
			priceString = string.Empty;
			moneyIconString = "clearMUIImage";	//	don't show the money icon
			descriptionEntry = new ManagedEntryRef(862484144);
		}
		else
		{
			descriptionEntry = individualItems[levelIndex].descriptionEntry;
			priceString = "|" + individualItems[levelIndex].baseCurrencyCost.ToString("N0");
			moneyIconString = "restoreMUIImage"; //	show the money icon
		}


		Dictionary<string, object> replacementDictionary = new Dictionary<string,object>();
		// Passes icon.name rather than the icon reference the other entries pass.
		replacementDictionary["icon"] = icon.name;
		replacementDictionary["header"] = headerEntry;
		replacementDictionary["description"] = descriptionEntry; 
		replacementDictionary["price"] = priceString;
		replacementDictionary["button"] = new MUIButton.ButtonReplacementData(PurchaseClickCallback, this);
		replacementDictionary["money_icon"] = moneyIconString;

		for(int i = 0; i < individualItems.Length; i++)
		{
			// With 3 levels and levelIndex 2, upgrade0 and upgrade1 are restored and upgrade2 is
			// cleared.
			if(levelIndex > i)
			{
				replacementDictionary["upgrade" + i] = "restoreMUIImage";
			}
			else
			{
				replacementDictionary["upgrade" + i] = "clearMUIImage";
			}
		}

		Util.DoReplacements(t, replacementDictionary);
	}

	public void PurchaseClickCallback(MUIElement element)
	{
		int currentLevelIndex = GetLevelIndex();
		if(currentLevelIndex < individualItems.Length)
		{
			// Upgrade levels are always bought with a premium cost of 0.
			if(InventoryManager.instance.AttemptPurchase(individualItems[currentLevelIndex].baseCurrencyCost, 0, individualItems[currentLevelIndex].item.id))
			{
				if(UpgradableItemPurchased != null)
					UpgradableItemPurchased();

				string costStr = individualItems[currentLevelIndex].baseCurrencyCost.ToString("N0");
				// GetLevelIndex is read again after the purchase, so the label shows the new
				// level. Buying index 0 for 500 gives the header text plus " 1 ($500)".
				string analyticsString = Util.GetLocalizedString(headerEntry) + " " + GetLevelIndex() + " ($" + costStr + ")";
				AnalyticsManager.SessionStart();
				AnalyticsManager.GlobalEvent("ItemPurchase.Upgrade", analyticsString);
				AnalyticsManager.SessionEvent("ItemPurchase.Upgrade", analyticsString);
				AnalyticsManager.ReportSession();
			}
			else
			{
				PurchaseFailure();
			}

			// Refreshes only when a level remained to buy; a click on a fully upgraded entry does
			// nothing.
			ListEntryData.RefreshEntries(element);
		}
	}

	/// <summary>
	/// Walks the levels in order and stops at the first unowned one, so owning levels 0 and 2 but
	/// not 1 gives 1.
	/// </summary>
	public int GetLevelIndex()
	{
		int i = 0;

		while(i < individualItems.Length)
		{
			UpgradableItemPartialEntry pe = individualItems[i];
			if(InventoryManager.instance.GetItemCount(pe.item) == 0)
			{
				return i;
			}
			i++;
		}
		return i;
	}

	/// <summary>
	/// Returns 0 once every level is owned, the same value a free level would return.
	/// </summary>
	public int GetNextUpgradeCost()
	{
		int index = GetLevelIndex();
		if(index < individualItems.Length)
		{
			return individualItems[index].baseCurrencyCost;
		}
		return 0;
	}
}

[System.Serializable]
public class UpgradableItemEntryData
{
	public UpgradableItemEntry[] entries;
}
