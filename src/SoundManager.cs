using UnityEngine;
using System.Collections;

/// <summary>
/// Plays sources and one-shot clips. A one-shot gets its own temporary source at the given
/// position, removed once the clip has played.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static SoundManager instance
	{
		get { return Singleton<SoundManager>.instance; }
	}

	public static void PlayAudioSource(AudioSource source)
	{
		source.Play();
	}

	public static void PlayOneShot(AudioClip clip, Vector3 pos, float volume, float pitch)
	{
		PlayOneShot(clip, pos, volume, pitch, null, SoundCategories.Default, 1f, 500f);
	}

	public static void PlayOneShot(AudioClip clip, Vector3 pos, float volume, float pitch, float minDistance, float maxDistance)
	{
		PlayOneShot(clip, pos, volume, pitch, null, SoundCategories.Default, minDistance, maxDistance);
	}

	/// <summary>
	/// With a follow transform the sound moves along with it.
	/// </summary>
	public static void PlayOneShot(AudioClip clip, Vector3 pos, float volume, float pitch, Transform follow, SoundCategories category, float minDistance, float maxDistance)
	{
		GameObject go = new GameObject("OneShot " + clip.name);
		go.transform.position = pos;
		go.transform.parent = follow;
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.minDistance = minDistance;
		source.maxDistance = maxDistance;
		source.Play();
		instance.StartCoroutine(RemoveAfter(go, clip.length / pitch));
	}

	static IEnumerator RemoveAfter(GameObject go, float seconds)
	{
		yield return new WaitForSeconds(seconds);
		Destroy(go);
	}
}
