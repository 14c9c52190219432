/*
 * Defines a store row for buying a countable item with in-game currency, plus its array container.
 * Refresh fills a pooled "PurchasableCountEntry" prefab through Util.DoReplacements with the icon,
 * texts, price and the current owned count. The button callback attempts the purchase. On success
 * it reports analytics and updates upgradable challenges; on failure it shows the shared failure
 * dialog. The list is refreshed in both cases.
 */
using System.Collections.Generic;

[System.Serializable]
public class PurchasableCountEntry : SimplePurchasableData
{
	[RequireType(typeof(Item))]
	public ManagedEntryRef item;

	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef headerEntry;

	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef descriptionEntry;

	[RequireType(typeof(UnityEngine.Texture2D))]
	public AssetManagerRef icon;

	protected override UnityEngine.Transform CreateIfValid()
	{
		return Pool.Instantiate(AssetManager.instance.GetAsset<UnityEngine.Transform>("PurchasableCountEntry"));
	}

	public override void Refresh(UnityEngine.Transform t)
	{
		Dictionary<string, object> replacementDictionary = new Dictionary<string, object>();

		replacementDictionary["icon"] = icon;
		replacementDictionary["header"] = headerEntry;
		replacementDictionary["description"] = descriptionEntry;
		// The N0 format adds group separators and no decimals, so 12500 gives "12,500" in an en-US
		// culture, and the string becomes "|12,500".
		replacementDictionary["price"] = "|" + baseCurrencyCost.ToString("N0");
		// The count is read when the row is drawn, so it only changes after RefreshEntries redraws
		// the row.
		replacementDictionary["count"] = Util.GetLocalizedString(335905145) + ": " + InventoryManager.instance.GetItemCount(item.id).ToString();

		// Passing this as custom data lets the callback read the entry back from
		// element.customData.
		replacementDictionary["button"] = new MUIButton.ButtonReplacementData(PurchaseClickCallback, this);

		Util.DoReplacements(t, replacementDictionary);
	}

	public void PurchaseClickCallback(MUIElement element)
	{
		// The costs and item id passed to AttemptPurchase come from the entry bound to the clicked
		// element.
		PurchasableCountEntry purchaseData = (PurchasableCountEntry)element.customData;

		if(InventoryManager.instance.AttemptPurchase(purchaseData.baseCurrencyCost, purchaseData.premiumCurrencyCost, purchaseData.item.id))
		{
			string costStr = baseCurrencyCost.ToString("N0");
			string analyticsString = Util.GetLocalizedString(headerEntry) + " ($" + costStr + ")";
			AnalyticsManager.SessionStart();
			// The same label goes to both a global and a session event under
			// "ItemPurchase.Utility": the header text followed by, for example, " ($1,000)".
			AnalyticsManager.GlobalEvent("ItemPurchase.Utility", analyticsString);
			AnalyticsManager.SessionEvent("ItemPurchase.Utility", analyticsString);
			AnalyticsManager.ReportSession();

			GameManager.instance.UpdateUpgradableChallenges();
		}
		else
		{
			PurchaseFailure();
		}

		// Runs after both success and failure, so the count and price redraw either way.
		ListEntryData.RefreshEntries(element);
	}
}

[System.Serializable]
public class PurchasableCountEntryData
{
	public PurchasableCountEntry[] entries;
}
