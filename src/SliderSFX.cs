using UnityEngine;

/// <summary>
/// The sound effect volume, 0 to 1, kept as "SFX Volume" and set on the listener; music sources
/// ignore the listener's volume.
/// </summary>
public class SliderSFX : SliderBase
{
	public override float GetSliderValue()
	{
		return PlayerPrefs.GetFloat("SFX Volume", 1.0f);
	}

	public override void OnSliderUpdated(float val)
	{
		PlayerPrefs.SetFloat("SFX Volume", val);
		AudioListener.volume = val;
	}
}
