/*
 * Defines a store row bought with real money through PurchaseManager. CreateIfValid yields no row
 * when the platform's product identifier is empty. Refresh fills the row, and for non-consumable
 * products it locks the button and shows "Complete" once any listed item is owned. A click
 * subscribes the entry to PurchaseManager.purchaseDone before calling Purchase; the handler
 * unsubscribes itself and redraws the last transform it filled.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class RealCurrencyPurchaseEntry : ListEntryData
{
	[DefaultNameField]
	public string heading = string.Empty;

	public string appleProductIdentifier;
	public string androidProductIdentifier;

	public string amazonProductIdentifier;
	public bool isConsumable = true;
	
	/// <summary>
	/// Returns the Amazon id when build.amazonIAP is set and the Android id otherwise;
	/// appleProductIdentifier is not read here.
	/// </summary>
	internal string ProductIdentifier
	{
		get
		{
			if(MasterObject.build.amazonIAP)
			{
				return amazonProductIdentifier;
			}
			return androidProductIdentifier;
		}
	}
	
	
	public int baseCurrencyAmount;
	public int premiumCurrencyAmount;

	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef descriptionEntry;

	[RequireType(typeof(Texture2D))]
	public AssetManagerRef icon;
	
	public ItemListing[] items;

	protected override Transform CreateIfValid()
	{
		if(string.IsNullOrEmpty(ProductIdentifier)){
			return null;
		}
		return Pool.Instantiate(AssetManager.instance.GetAsset<Transform>("RealCurrencyPurchaseEntry"));
	}

	/// <summary>
	/// Remembered so that PurchaseDone can redraw the row; it holds whichever transform Refresh
	/// filled last.
	/// </summary>
	Transform lastRefreshedTransform;
	
	public override void Refresh(Transform t)
	{
		Dictionary<string, object> replacementDictionary = new Dictionary<string, object>();

		replacementDictionary["icon"] = icon;
		replacementDictionary["heading"] = heading;
		replacementDictionary["description"] = descriptionEntry; 
		
		replacementDictionary["button"] = new MUIButton.ButtonReplacementData(PurchaseClickCallback, this);
		
		Util.DoReplacements(t, replacementDictionary);
		
		bool enableButton = false;
		
		var sc = t.GetComponent<MUIScreen>();
		// enableButton true marks the product as owned: button input is switched off and
		// "Complete" is shown. For example, with items A at count 0 and B at count 2, the loop
		// ends true at B. An empty items array leaves it true, and consumables always leave it
		// false.
		if(!isConsumable)
		{
			enableButton = true;
			for(int i = 0; i < items.Length; i++)
			{
				enableButton = InventoryManager.instance.GetItemCount(items[i].id) > 0;
				if(enableButton)
				{
					break;
				}
			}
		}

		if(sc != null)
		{
			if(sc["button"] != null)
			{
				((MUIButton)sc["button"]).acceptsInput = !enableButton;
			}
			if(sc["Complete"] != null)
				sc["Complete"].SetEnabled(enableButton);
		}
		lastRefreshedTransform = t;
	}

	public static void PurchaseClickCallback(MUIElement element)
	{
		AttemptPurchase(element);
	}

	static void AttemptPurchase(MUIElement element)
	{
		RealCurrencyPurchaseEntry data = (RealCurrencyPurchaseEntry)element.customData;
		// Subscribing before Purchase means a purchaseDone raised during that call still reaches
		// the handler.
		PurchaseManager.purchaseDone += data.PurchaseDone;
		PurchaseManager.Purchase(data);
	}

	void PurchaseDone()
	{
		// The handler removes itself, so one subscription produces one refresh.
		PurchaseManager.purchaseDone -= PurchaseDone;
		Refresh(lastRefreshedTransform);
	}
}

[System.Serializable]
public class RealCurrencyPurchaseData
{
	public RealCurrencyPurchaseEntry[] entries;
}
