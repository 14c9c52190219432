/*
 * When enabled, gives every clip a random direction at the game time scale and a random start time
 * within its length, so copies of the same piece do not move in step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LegoAnimatorLooping : MonoBehaviour 
{
	public List<LegoAnimationData> animationData 	 			= new List<LegoAnimationData>();

	private void OnEnable()
	{
		for(int i=0;i<animationData.Count;i++)
		{
			if(animationData[i].animation != null && animationData[i].animClip != null)
			{
				//We want to make some reasonably random procedural rotation here
				string clipName		= animationData[i].animClip.name;
				float animTime		= animationData[i].animation[clipName].length;
				float animSpeed 	= GameManager.timeScale  * (UnityEngine.Random.Range(0,2) == 1 ? 1f : -1f);
				animationData[i].animation[clipName].speed 	= animSpeed;
				animationData[i].animation[clipName].time 	= UnityEngine.Random.Range(0f, animTime);
			}
		}
	}
}
