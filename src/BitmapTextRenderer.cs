using UnityEngine;

/// <summary>
/// Text in a bitmap font; the font draws "|" as the coin glyph.
/// </summary>
public class BitmapTextRenderer : MUIElement
{
	public string text = string.Empty;

	/// <summary>
	/// Shows the text of the localized string entry.
	/// </summary>
	public ManagedEntryRef LocalizedStringRef
	{
		set
		{
			text = Util.GetLocalizedString(value);
		}
	}

	public override void SetText(string text)
	{
		this.text = text;
	}

	public void SetText(int stringEntryIndex)
	{
		text = Util.GetLocalizedString(stringEntryIndex);
	}

	/// <summary>
	/// A string is shown as it is (string.Empty clears the text); a localized entry reference shows
	/// that entry's text.
	/// </summary>
	public override void Replace(string keyIn, object replacement)
	{
		if (replacementKey == keyIn)
		{
			string replacementText = replacement as string;
			text = replacementText != null ? replacementText : Util.GetLocalizedString((ManagedEntryRef)replacement);
		}
	}
}
