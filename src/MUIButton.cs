using UnityEngine;

/// <summary>
/// The bool result reports whether the event was handled.
/// </summary>
public delegate bool MUICallback(MUIElement element, MUIEvent ev) ;

/// <summary>
/// An image that takes clicks; while it is switched on it shows its On texture.
/// </summary>
public class MUIButton : MUIImage
{
	/// <summary>
	/// A class, so that a change to callback made after it is built reaches the button.
	/// </summary>
	public class ButtonReplacementData
	{
		public MUIClickCallback callback;
		public object customData;

		public ButtonReplacementData(MUIClickCallback callback, object customData)
		{
			this.callback = callback;
			this.customData = customData;
		}
	}

	public MUITextureAsset[] modeTextures = new MUITextureAsset[(int)MUIButtonMode.NumButtonModes];

	private MUIClickCallback replacedCallback;

	public override void SetOn(bool on)
	{
		base.SetOn(on);
		MUITextureAsset modeTexture = modeTextures[(int)(on ? MUIButtonMode.OnNormal : MUIButtonMode.Normal)];
		if (modeTexture != null)
		{
			SetImageTexture(modeTexture);
		}
	}

	/// <summary>
	/// The latest replacement's callback becomes the click handler in place of the one before it,
	/// and its custom data becomes the button's.
	/// </summary>
	public override void Replace(string keyIn, object replacement)
	{
		if (replacementKey == keyIn)
		{
			ButtonReplacementData data = (ButtonReplacementData)replacement;
			SetCustomData(data.customData);
			replacedCallback = data.callback;
			AddClickCallback(OnReplacedClick);
		}
	}

	private void OnReplacedClick(MUIElement element)
	{
		replacedCallback(element);
	}
}
