// Stand-in for the PlayHaven ads SDK's manager and its event types: requests are logged, not sent, and no content is
// ever available, so each content request ends on a later frame with a no-content dismissal.
#pragma warning disable 0067 // events of the SDK that the stand-in never raises
using UnityEngine;

namespace PlayHaven
{
	public class Purchase
	{
		public string productIdentifier;
	}

	public class Reward
	{
		public string name;
		public int quantity;
	}

	public enum PurchaseResolution
	{
		Success,
		Cancelled,
		Failed
	}

	public enum DismissType
	{
		ButtonDismiss,
		NoContent
	}
}

public class PlayHavenManager : MonoBehaviour
{
	public delegate void PurchasePresentedHandler(int requestId, PlayHaven.Purchase purchase);
	public delegate void DismissHandler(int requestId, PlayHaven.DismissType dismissType);

	public event PurchasePresentedHandler OnPurchasePresented;
	public event DismissHandler OnDismissContent;

	int lastRequestId;

	public static PlayHavenManager instance
	{
		get
		{
			return Singleton<PlayHavenManager>.instance;
		}
	}

	public int OpenNotification()
	{
		GeneratedPlugin.DebugLog("PlayHavenManager.OpenNotification");
		return ++lastRequestId;
	}

	internal void ContentRequest(string placement)
	{
		int requestId = ++lastRequestId;
		GeneratedPlugin.DebugLog("PlayHavenManager content request " + requestId + " for " + placement + ": no content");
		PluginCallbacks.Later(delegate
		{
			if (OnDismissContent != null)
			{
				OnDismissContent(requestId, PlayHaven.DismissType.NoContent);
			}
		});
	}

	public void ProductPurchaseResolutionRequest(PlayHaven.PurchaseResolution resolution)
	{
		GeneratedPlugin.DebugLog("PlayHavenManager.ProductPurchaseResolutionRequest: " + resolution);
	}
}
