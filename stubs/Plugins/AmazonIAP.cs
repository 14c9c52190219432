// Stand-in for the Amazon in-app purchasing plugin's calls. No store can be reached: billing is reported supported
// and every purchase ends unpaid (see AmazonIAPManager).
public static class AmazonIAP
{
	public static void initiateItemDataRequest(string[] skus)
	{
		GeneratedPlugin.DebugLog("AmazonIAP.initiateItemDataRequest: " + string.Join(", ", skus));
		AmazonIAPManager.ItemDataRequested(skus);
	}

	public static void initiatePurchaseRequest(string sku)
	{
		GeneratedPlugin.DebugLog("AmazonIAP.initiatePurchaseRequest: " + sku);
		AmazonIAPManager.Answer(sku);
	}
}
