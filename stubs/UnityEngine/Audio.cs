// Stand-in for the Unity engine (headless): audio as plain state; no sound is made.
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool ignoreListenerVolume;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			// This stays true until Stop or Pause, unlike Unity, where a clip that doesn't loop
			// ends by itself.
			isPlaying = clip != null;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void Pause()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}
	}

	public sealed class AudioClip : Object
	{
		public float length;
		public bool isReadyToPlay { get { return true; } }
	}

	public sealed class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency = 5000f;
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
