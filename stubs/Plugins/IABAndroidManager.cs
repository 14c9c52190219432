// Stand-in for the Google Play in-app billing plugin's events. Billing answers unpaid: a purchase fails on a later
// frame, unless a test has called PayNextPurchase.
#pragma warning disable 0067 // events of the SDK that the stand-in never raises
using System;

public static class IABAndroidManager
{
	public static event Action<bool> billingSupportedEvent;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<string> purchaseCancelledEvent;
	public static event Action<string> purchaseRefundedEvent;
	public static event Action transactionsRestoredEvent;
	public static event Action<string> transactionRestoreFailedEvent;
	public static event Action<string, string> purchaseSignatureVerifiedEvent;

	static bool payNext;

	// For tests only: the next purchase succeeds.
	public static void PayNextPurchase()
	{
		payNext = true;
	}

	internal static void BillingSupported()
	{
		PluginCallbacks.Later(delegate
		{
			if (billingSupportedEvent != null)
			{
				billingSupportedEvent(true);
			}
		});
	}

	internal static void Answer(string sku)
	{
		bool paid = payNext;
		payNext = false;
		PluginCallbacks.Later(delegate
		{
			Action<string> answer = paid ? purchaseSucceededEvent : purchaseFailedEvent;
			if (answer != null)
			{
				answer(paid ? sku : "no store reachable, " + sku + " not paid");
			}
		});
	}
}
