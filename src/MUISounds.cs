using UnityEngine;

/// <summary>
/// Plays the UI's 2D sounds through the AudioSource on its object.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class MUISounds : MonoBehaviour
{
	public AudioClip uiSelect;
	public AudioClip uiMouseOver;

	public static MUISounds instance
	{
		get
		{
			return Singleton<MUISounds>.instance;
		}
	}

	public void PlayUISound(AudioClip clip)
	{
		PlayUISound(clip, 1.0f);
	}

	public void PlayUISound(AudioClip clip, float volume)
	{
		PlayUISound(clip, volume, 1.0f);
	}

	public void PlayUISound(AudioClip clip, float volume, float pitch)
	{
		audio.pitch = pitch;
		audio.PlayOneShot(clip, volume);
	}
}
