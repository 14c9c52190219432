/*
 * Serializable challenge definition that builds a pooled row from the asset named ChallengeEntry
 * and fills it in on refresh. Refresh looks up completion by id and picks the complete or
 * incomplete description. It then switches achievement text by build flag, applies the icon,
 * heading and details replacements, and sets the Complete marker.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class ChallengeEntry : ListEntryData
{
	[RequireType(typeof(LocalizedStringEntry))]	
	public ManagedEntryRef headingEntry;
	[RequireType(typeof(Texture2D))]
	public AssetManagerRef icon;
	public ChallengeType type;
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef descriptionIncompleteEntry;
	[RequireType(typeof(LocalizedStringEntry))]	
	public ManagedEntryRef descriptionCompleteEntry;	
	public int requiredScore = 1;
	
	public string achievementID_apple = string.Empty;
	
	// Creation
	protected override Transform CreateIfValid()
	{
		return Pool.Instantiate(AssetManager.instance.GetAsset<Transform>("ChallengeEntry"));
	}
	
	public override void Refresh(Transform t)
	{
		bool isComplete = ChallengeManager.instance.IsComplete(id);
		
		Dictionary<string, object> replacements = new Dictionary<string, object>();

		replacements["icon"] = icon.name;		
		replacements["heading"] = headingEntry;
		
		replacements["details"] = (isComplete) ? descriptionCompleteEntry : descriptionIncompleteEntry;

		// Achievement text appears only when the build's amazonIAP flag is set and this ID is
		// non-empty.
		bool hasAchievementID = !string.IsNullOrEmpty(achievementID_apple);
		
		if(MasterObject.build.amazonIAP)
		{
			ToggleAchievementText(t, hasAchievementID);
		}
		else
		{
			ToggleAchievementText(t, false);
		}

		Util.DoReplacements(t, replacements);
		
		MUIScreen screen = t.GetComponent<MUIScreen>();

		// Only rows carrying an MUIScreen get their Complete element toggled.
		if(screen != null)	
		{
            screen["Complete"].SetEnabled(isComplete);
		}
	}
	
	private void ToggleAchievementText(Transform parent, bool on)
	{
		// Children are visited first, so every descendant renderer keyed achievement is switched,
		// not only the direct children.
		foreach(Transform child in parent)
		{
			ToggleAchievementText(child, on);
		}
		
		BitmapTextRenderer bitmapTextRenderer = parent.GetComponent<BitmapTextRenderer>();

		if(bitmapTextRenderer != null && bitmapTextRenderer.replacementKey == "achievement")
		{
			bitmapTextRenderer.SetEnabled(on);
		}
	}
}
