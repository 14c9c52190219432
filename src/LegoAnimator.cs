/*
 * Plays the listed clips when the player enters its trigger, timed so each clip ends around when
 * the player arrives. Enabling rewinds every clip to its first pose, or to its last pose when
 * reversed. The first trigger contact then starts playback once, and disabling lets it start
 * again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LegoAnimator : MonoBehaviour 
{
	public bool playInReverse									= false;

	private bool isActive 										= false;

	public List<LegoAnimationData> animationData 	 			= new List<LegoAnimationData>();

	private void OnDisable()
	{
		Deactivate();
	}

	private void OnEnable()
	{
		for(int i=0;i<animationData.Count;i++)
		{
			if(animationData[i].animation != null && animationData[i].animClip != null)
			{
				string clipName = animationData[i].animClip.name;
				float speed = 1f;
				float animTime = 0f;
				float animLength = animationData[i].animation[clipName].length;
				if(playInReverse)
				{
					// Reversed clips run backward at half speed, starting from their last frame.
					speed *= -0.5f;
					animTime = animLength;
				}
				animationData[i].animation.Stop(clipName);
				animationData[i].animation[clipName].time = animTime;
				animationData[i].animation.gameObject.SampleAnimation(animationData[i].animClip, animTime);
				animationData[i].animation[clipName].speed = speed;
			}
		}
	}

	private void OnTriggerStay (Collider c)
	{
		if (isActive)
			return;

		if (TagComponent.IsPlayer (c.gameObject))
		{
			Activate ();
		}
	}
	
	private void Activate ()
	{
		if (isActive || GameManager.playerController == null)
			return;

		PlayerController player = GameManager.playerController;
		float pcSpeed 				= player.curSpeed;
		if(pcSpeed <= 0)
			return;

		Transform curParent 		= this.transform.parent;
		float distance 				=((curParent.position - player.transform.position).magnitude);
		// Time to travel to the parent at the current speed, plus a random 0.1 to 2 seconds.
		float timeToReach			= distance/pcSpeed + UnityEngine.Random.Range(0.1f, 2f);//Speed=Distance/Time;
		for(int i=0;i<animationData.Count;i++)
		{
			if(animationData[i].animation != null && animationData[i].animClip != null)
			{
				string clipName			= animationData[i].animClip.name;
				float animTime 			= animationData[i].animation[clipName].length;
				// Scales playback so the clip spans timeToReach: 20 units at speed 10 plus 1
				// random second gives 3 seconds, so a 1.5 second clip plays at 0.5 times
				// timeScale.
				float animSpeed 		= animTime/timeToReach * GameManager.timeScale;

				float startTime			= 0f;
				if(playInReverse)
				{
					animSpeed *= -0.5f;
					startTime = animTime;
				}

				animationData[i].animation[clipName].speed 	= animSpeed;
				animationData[i].animation[clipName].time 	= startTime;
				animationData[i].animation.Play (clipName);
			}
		}
		isActive = true;
	}

	private void Deactivate ()
	{
		isActive = false;
	}
}
