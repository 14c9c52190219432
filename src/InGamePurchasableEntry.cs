/*
 * Provides base classes for entries bought with in-game currency. One supplies a shared failure
 * dialog whose first button opens the real-currency store. The other adds fixed base and premium
 * costs.
 */
using UnityEngine;

[System.Serializable]
public abstract class InGamePurchasableData : ListEntryData
{
	public static void PurchaseFailure()
	{
		DialogManager.instance.DoTwoButtonDialog
		(
			Util.GetLocalizedString(1448940435), 
			Util.GetLocalizedString(296314044), 

			new MUIClickCallback(BuyCoinsCallback),	
			Util.GetLocalizedString(1839301567),

			null,
			Util.GetLocalizedString(1176875421)
		);
		
	}

	public static void BuyCoinsCallback(MUIElement element)
	{
		GameManager.GotoRealCurrencyStore();
	}
}

[System.Serializable]
public abstract class SimplePurchasableData : InGamePurchasableData
{
	public int baseCurrencyCost;
	public int premiumCurrencyCost;
}
