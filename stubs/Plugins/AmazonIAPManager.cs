// Stand-in for the Amazon in-app purchasing plugin's events. The item data request finishes (billing supported)
// with every item unavailable; a purchase fails on a later frame.
#pragma warning disable 0067 // events of the SDK that the stand-in never raises
using System;
using System.Collections.Generic;

public static class AmazonIAPManager
{
	public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static event Action itemDataRequestFailedEvent;
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static event Action<string> purchaseFailedEvent;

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
		PluginCallbacks.Later(delegate
		{
			if (purchaseFailedEvent != null)
			{
				purchaseFailedEvent("no store reachable, " + sku + " not paid");
			}
		});
	}
}
