using UnityEngine;

/// <summary>
/// Plays its cues in random order on its own audio source.
/// </summary>
public class MusicPlaylist : MonoBehaviour
{
	public AudioClip[] cues;
	public bool canStart = true;

	public bool cuePlaying
	{
		get { return audio.isPlaying; }
	}

	public void PlayNewCue()
	{
		audio.clip = cues[Random.Range(0, cues.Length)];
		SoundManager.PlayAudioSource(audio);
	}
}
