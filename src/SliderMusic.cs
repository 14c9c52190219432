using UnityEngine;

/// <summary>
/// The music volume, 0 to 1, kept as "Music Volume"; unset it is the music player's default 0.75. The music playing
/// follows it.
/// </summary>
public class SliderMusic : SliderBase
{
	public override float GetSliderValue()
	{
		return PlayerPrefs.GetFloat("Music Volume", 0.75f);
	}

	public override void OnSliderUpdated(float val)
	{
		PlayerPrefs.SetFloat("Music Volume", val);
		if (iOSMusicManager.instance != null)
		{
			iOSMusicManager.instance.initialVolume = val;
			iOSMusicManager.instance.audio.volume = val;
		}
	}
}
