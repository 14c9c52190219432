/*
 * Plays the object's required AudioSource through SoundManager when it wakes.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioSourcePlayOnAwake : MonoBehaviour {
	void Awake() {
		SoundManager.PlayAudioSource(this.audio);
	}
}
