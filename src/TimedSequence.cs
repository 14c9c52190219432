/*
 * Plays a random soundCue clip once initialDelay seconds have passed, then again every triggerTime
 * seconds; a zero delay plays in Start.
 */
using UnityEngine;

[AddComponentMenu("Audio/Timed Audio Sequence")]
[RequireComponent ( typeof(AudioSource) )]
public class TimedSequence : MonoBehaviour
{
	public AudioClip[] soundCue;
	public float triggerTime = 5.0f;
	public float initialDelay = 1.0f;

	// private
	float timer;
	bool delayFinished; 

	void Start()
	{
		if(initialDelay == 0)
		{
			InitAudio();
			delayFinished = true;
		}
			
	}
	
	void Update()
	{
		if(!delayFinished)
		{
			timer += Time.deltaTime;
			if(timer >= initialDelay)
			{
				InitAudio();
				delayFinished = true;
			}
			
			return;
		}
			
		timer += Time.deltaTime;
		if(timer >= triggerTime)
		{
			InitAudio();
		}
	}
	
	void InitAudio()
	{
		// The timer resets even when soundCue is empty, so the interval keeps counting.
		timer = 0;
		
		if(soundCue != null && soundCue.Length > 0)
		{
			audio.clip = soundCue[UnityEngine.Random.Range(0, soundCue.Length)];
            SoundManager.PlayAudioSource(audio);
		}
	}
}
