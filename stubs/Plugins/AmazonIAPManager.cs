// Stand-in for the Amazon in-app purchasing plugin's events. The item data request finishes (billing supported)
// with every item unavailable; a purchase fails on a later frame, unless a test has called PayNextPurchase.
#pragma warning disable 0067 // events of the SDK that the stand-in never raises
using System;
using System.Collections.Generic;

public static class AmazonIAPManager
{
	public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static event Action itemDataRequestFailedEvent;
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static event Action<string> purchaseFailedEvent;

	static bool payNext;

	// For tests only: the next purchase succeeds.
	public static void PayNextPurchase()
	{
		payNext = true;
	}

	internal static void ItemDataRequested(string[] skus)
	{
		PluginCallbacks.Later(delegate
		{
			if (itemDataRequestFinishedEvent != null)
			{
				itemDataRequestFinishedEvent(new List<string>(skus), new List<AmazonItem>());
			}
		});
	}

	internal static void Answer(string sku)
	{
		bool paid = payNext;
		payNext = false;
		PluginCallbacks.Later(delegate
		{
			if (paid && purchaseSuccessfulEvent != null)
			{
				AmazonReceipt receipt = new AmazonReceipt();
				receipt.sku = sku;
				purchaseSuccessfulEvent(receipt);
			}
			else if (!paid && purchaseFailedEvent != null)
			{
				purchaseFailedEvent("no store reachable, " + sku + " not paid");
			}
		});
	}
}
