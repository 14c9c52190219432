/*
 * Describes one free-currency offer and binds it to a row instantiated from the
 * "FreeCurrencyEntry" asset. Refresh fills the row's icon, heading, description and button,
 * passing the entry itself as button data. It then blocks the button and shows the "Complete"
 * element once the matching save flag is set. A click reads the entry back from the element,
 * ignores finished offers, and hands the reward amount and element to the GameManager action for
 * its type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FreeCurrencyPurchaseEntry : ListEntryData
{
	public int baseCurrencyAmount;
	[DefaultNameField]
	public string heading;
	public string description;
	public FreeCurrencyType freeCurrencyType;
	[RequireType(typeof(Texture2D))]
	public AssetManagerRef icon;

	protected override Transform CreateIfValid()
	{
		return (UnityEngine.Object.Instantiate(AssetManager.instance.GetAsset<Transform>("FreeCurrencyEntry")) as Transform);
	}

	public override void Refresh(Transform t)
	{
		// Read once up front so that the button's input state and the Complete marker below agree.
		bool isComplete = this.IsComplete();
		
		Dictionary<string, object> replacements = new Dictionary<string, object>();
		replacements["icon"] = this.icon;
		replacements["heading"] = this.heading;
		replacements["description"] = this.description;
		// The entry rides along as the button's custom data, and PurchaseClickCallback casts it
		// back from element.customData.
		replacements["button"] = new MUIButton.ButtonReplacementData(PurchaseClickCallback, this);

		Util.DoReplacements(t, replacements);
		
		MUIScreen screen = t.GetComponent<MUIScreen>();
		if(screen != null)
		{
			if(screen["button"] != null)
			{
				(screen["button"] as MUIButton).acceptsInput = !isComplete;
			}
			if(screen["Complete"] != null)
			{
				screen["Complete"].SetEnabled(isComplete);
			}
		}
	}

	bool IsComplete()
	{
		// Maps each social type to its save flag. None, or any other value, reports not complete,
		// so Refresh leaves that button accepting input.
		switch(this.freeCurrencyType)
		{
			case FreeCurrencyType.Facebook_Share:
			{
				return (bool)SaveDataInterface.Get("HasSharedApp");
			}
			case FreeCurrencyType.Facebook_Like:
			{
				return (bool)SaveDataInterface.Get("HasLikedApp");
			}
			case FreeCurrencyType.Twitter_Tweet:
			{
				return (bool)SaveDataInterface.Get("HasTweetedApp");
			}
			case FreeCurrencyType.AppStore_Review:
			{
				return (bool)SaveDataInterface.Get("HasReviewedApp");
			}
		}
		return false;
	}

	public static void PurchaseClickCallback(MUIElement element)
	{
		FreeCurrencyPurchaseEntry entry = (FreeCurrencyPurchaseEntry)(element.customData);
		if(entry == null)
		{
			return;
		}

		// Repeats the check from Refresh, so a click that still reaches the button does not start
		// an already finished action again.
		if(entry.IsComplete())
		{
			return;
		}
		
		// None matches no case, so the click has no effect.
		switch(entry.freeCurrencyType)
		{
			case FreeCurrencyType.Facebook_Share:
			{
				GameManager.instance.FacebookPost(entry.baseCurrencyAmount, element);
				break;
			}
			case FreeCurrencyType.Facebook_Like:
			{
				GameManager.instance.FacebookLike(entry.baseCurrencyAmount, element);
				break;
			}
			case FreeCurrencyType.Twitter_Tweet:
			{
				GameManager.instance.TwitterPost(entry.baseCurrencyAmount, element);
				break;
			}
			case FreeCurrencyType.AppStore_Review:
			{
				GameManager.instance.AskForReview(entry.baseCurrencyAmount, element);
				break;
			}
		}
	}
}
