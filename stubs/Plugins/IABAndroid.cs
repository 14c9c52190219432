// Stand-in for the Google Play in-app billing plugin's calls. No store can be reached: billing is reported supported
// and every purchase ends unpaid (see IABAndroidManager).
public static class IABAndroid
{
	public static void init(string publicKey)
	{
		GeneratedPlugin.DebugLog("IABAndroid.init");
		IABAndroidManager.BillingSupported();
	}

	public static void purchaseProduct(string sku)
	{
		GeneratedPlugin.DebugLog("IABAndroid.purchaseProduct: " + sku);
		IABAndroidManager.Answer(sku);
	}
}
