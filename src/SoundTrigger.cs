/*
 * Plays a random clip from soundCue through this object's AudioSource when something enters its
 * trigger volume. It can also repeat at a fixed interval while something stays inside, or play
 * only on the first entry. Update tracks the speed of the object tagged Player from frame to frame
 * and runs the shared cooldown timer. The enter handler and the repeat path both read that speed
 * to set the volume and use the timer to gate playback. Each play randomises pitch, volume and an
 * optional low-pass cutoff within the inspector ranges.
 */
using UnityEngine;

[AddComponentMenu("Audio/Sound Trigger")]
[RequireComponent ( typeof(AudioSource) )]
[RequireComponent ( typeof(BoxCollider) )]
public class SoundTrigger : MonoBehaviour
{
	
	public AudioClip[] soundCue;
	public bool triggerAlwaysOnEnter = true;
	public float minTimeBetweenTriggers = 0.33f;
	public bool triggerContinuouslyWhenInside;
	public bool useSkaterVelocity = true;
	public bool useLpf;


	/////////  Pitch Settings
	public float minPitch = 1;
	public float maxPitch = 1;
	public float minVol = 1;
	public float maxVol = 1;

	public float minLpf = 5000;
	public float maxLpf = 22000;

	// private
	AudioLowPassFilter lpf;
	GameObject _player;
	float speed;
	float timer;
	/// <summary>
	/// Cooldown gate: cleared on each play and set again by Update once timer reaches
	/// minTimeBetweenTriggers.
	/// </summary>
	bool canPlaySound = true;
	Vector3 oldPosition = Vector3.zero;
	/// <summary>
	/// Set on the first entry when triggerAlwaysOnEnter is off and never cleared, so that mode
	/// plays at most once per component lifetime.
	/// </summary>
	bool triggered = false;
	bool inTrigger = false;	
	GameObject playerLastFrame;
	
	private GameObject player
	{
		get
		{
			// Searches again by tag whenever the cached object is null, which under Unity's
			// overloaded equality includes a destroyed object.
			if(_player == null)
			{
				_player = GameObject.FindWithTag("Player");
			}
			return _player;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		// The filter is fetched or added only when useLpf is on at Start; the play paths touch lpf
		// only under the same flag.
		if(useLpf)
		{
			lpf = gameObject.GetComponent<AudioLowPassFilter>();
			if(lpf == null) lpf = gameObject.AddComponent<AudioLowPassFilter>();
		}


	}
	
	void OnEnable()
	{
		// Registered while enabled and removed on disable, so the collector holds only enabled
		// triggers' sources.
		AudioSourceCollector.AddSource(gameObject.audio);
	}
	
	void OnDisable()
	{
		AudioSourceCollector.RemoveSource(gameObject.audio);
	}

    // Update is called once per frame
	void Update ()
	{

		    /////////// Get the skater's Velocity
        if (player != null)
        {
            // On the first frame with a player there is no previous position, so speed starts at
            // 0.
            if (playerLastFrame == null)
            {
                speed = 0;
                oldPosition = player.transform.position;
            }
            else
            {
                Vector3 newPosition = player.transform.position;
                // Speed is distance per second: 0.1 units moved in a 0.02 s frame gives 5.
                speed = (newPosition - oldPosition).magnitude / Time.deltaTime;
                oldPosition = newPosition;
            }

            playerLastFrame = player;
        }
		
		timer += Time.deltaTime;
	
		if(timer >= minTimeBetweenTriggers) canPlaySound = true;
		
		if(timer >= minTimeBetweenTriggers && triggerContinuouslyWhenInside && inTrigger)
		{
			canPlaySound = true;

			if(soundCue != null && soundCue.Length > 0 && canPlaySound)
			{
				canPlaySound = false;
				timer = 0;
				audio.clip = soundCue[UnityEngine.Random.Range(0, soundCue.Length)];

				if(player != null && useSkaterVelocity)
				{
					// Faster movement is louder: speed 5 gives 1 - 0.3 = 0.7, while speed 0
					// divides to infinity and clamps to the 0.4 floor.
					audio.volume = Mathf.Clamp((1.0f - (1.5f/speed)), 0.4f, 0.9f);
				}
				else
				{
					audio.volume = UnityEngine.Random.Range(minVol, maxVol);
				}
				
				audio.pitch = UnityEngine.Random.Range(minPitch, maxPitch);

                if (useLpf)
                {
                    lpf.cutoffFrequency = UnityEngine.Random.Range(minLpf, maxLpf);
                }

                SoundManager.PlayAudioSource(audio);
			}
		}
	}
		
	void OnTriggerEnter()
	{
		inTrigger = true;
		
		if(triggerAlwaysOnEnter)
		{
			if(soundCue != null && soundCue.Length > 0 && canPlaySound)
			{
				canPlaySound = false;
				timer = 0;
				audio.clip = soundCue[UnityEngine.Random.Range(0, soundCue.Length)];

				// Entry uses a higher clamp range, 0.6 to 1.0, than the repeat path.
				if(playerLastFrame != null && useSkaterVelocity)
				{
					audio.volume = Mathf.Clamp((1.0f - (1.5f / speed)), 0.6f, 1.0f);
				}
				else
				{
					audio.volume = UnityEngine.Random.Range(minVol, maxVol);
				}
				
				audio.pitch = UnityEngine.Random.Range(minPitch, maxPitch);

                if (useLpf)
                {
                    lpf.cutoffFrequency = UnityEngine.Random.Range(minLpf, maxLpf);
                }


			    SoundManager.PlayAudioSource(audio);
			}
		}
		else
		{
			if(!triggered)
			{
				triggered = true;
				// This one-time play ignores the cooldown timer.
				if(soundCue != null && soundCue.Length > 0)
				{
					audio.clip = soundCue[UnityEngine.Random.Range(0, soundCue.Length)];
					
					if(player != null && useSkaterVelocity)
					{
						audio.volume = Mathf.Clamp((1.0f - (1.5f / speed)), 0.5f, 1.0f);
					}
					else
					{
						audio.volume = UnityEngine.Random.Range(minVol, maxVol);
					}
					
					audio.pitch = UnityEngine.Random.Range(minPitch, maxPitch);

                    if (useLpf)
                    {
                        lpf.cutoffFrequency = UnityEngine.Random.Range(minLpf, maxLpf);
                    }

                    SoundManager.PlayAudioSource(audio);
				}
			}
		}
	}
	
	void OnTriggerExit()
	{
		// Stops the repeat path in Update; the cooldown timer keeps running.
		inTrigger = false;
	}
}
