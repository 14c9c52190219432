/*
 * Plays a random soundCue clip as a one-shot through SoundManager at the main camera's position
 * when its trigger volume is entered. It uses the same cooldown, repeat-while-inside and play-once
 * modes as SoundTrigger, but without speed-based volume or filtering. Volume and pitch are random
 * within the inspector ranges, and minDistance and maxDistance are passed on to each one-shot.
 */
using UnityEngine;

[AddComponentMenu("Audio/Sound Trigger - Bunny")]
[RequireComponent ( typeof(BoxCollider) )]
public class SoundTriggerBunny : MonoBehaviour
{
	public AudioClip[] soundCue;
	public bool triggerAlwaysOnEnter = true;
	public float minTimeBetweenTriggers = 0.33f;
	public bool triggerContinuouslyWhenInside;


	/////////  Pitch Settings
	public float minPitch = 1;
	public float maxPitch = 1;
	public float minVol = 1;
	public float maxVol = 1;
	public float minDistance = 5;
	public float maxDistance = 80;


    // private
	float timer;
	/// <summary>
	/// Re-armed once timer reaches minTimeBetweenTriggers, and each play resets timer to 0, so with
	/// 0.33 the next play is possible about 0.33 s later.
	/// </summary>
	bool canPlaySound = true;
	bool triggered = false;
	bool inTrigger = false;	
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	void OnEnable()
	{
		AudioSourceCollector.AddSource(gameObject.audio);
	}
	
	void OnDisable()
	{
		AudioSourceCollector.RemoveSource(gameObject.audio);
	}

    // Update is called once per frame
	void Update ()
	{
		timer += Time.deltaTime;

		if(timer >= minTimeBetweenTriggers) canPlaySound = true;
		
		if(timer >= minTimeBetweenTriggers && triggerContinuouslyWhenInside && inTrigger)
		{
			canPlaySound = true;

			if(soundCue != null && soundCue.Length > 0 && canPlaySound)
			{
				canPlaySound = false;
				timer = 0;
				
					SoundManager.PlayOneShot(soundCue[Random.Range(0, soundCue.Length)], Camera.main.transform.position, Random.Range(minVol, maxVol), Random.Range(minPitch, maxPitch), minDistance, maxDistance);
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
				
				SoundManager.PlayOneShot(soundCue[Random.Range(0, soundCue.Length)], Camera.main.transform.position, Random.Range(minVol, maxVol), Random.Range(minPitch, maxPitch), minDistance, maxDistance);
			}
		}
		else
		{

			// Without triggerAlwaysOnEnter, only the first entry ever plays, and that play ignores
			// the cooldown.
			if(!triggered)
			{
				triggered = true;
				if(soundCue != null && soundCue.Length > 0)
				{
					// The play-once path uses the overload that also takes the camera transform
					// and the Skater sound category.
					SoundManager.PlayOneShot(soundCue[Random.Range(0, soundCue.Length)], Camera.main.transform.position, Random.Range(minVol, maxVol), Random.Range(minPitch, maxPitch), Camera.main.transform, SoundCategories.Skater, minDistance, maxDistance);
				}
			}
		}
	}
	
	void OnTriggerExit()
	{
		inTrigger = false;
	}
}
