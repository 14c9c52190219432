/*
 * Adds the clips of each listed AnimationSet to this object's Animation component once on Awake,
 * with helpers that load other sets into any Animation.
 */
using UnityEngine;
using System.Collections.Generic;
public class AnimationSetManager : MonoBehaviour {
	
	bool isInitialized = false;
	public List<AnimationSet> animationSets = new List<AnimationSet>();
	private void Awake()
	{
		Init();
	}

	public void Init()
	{
		// Init is public and may be called again; the flag makes every later call return, so clips
		// are not added twice.
		if(isInitialized)
			return;

		for(int n = 0; n < animationSets.Count; n++) {
			LoadAnimationSet(animationSets[n]);
		}
		isInitialized = true;
	}
	
	public void LoadAnimationSets(List<AnimationSet> animSets)
	{
		for(int n = 0; n < animSets.Count; n++) {
			AnimationSetManager.LoadAnimationSet(animation,animSets[n]);
		}
	}
	
	public void LoadAnimationSet(AnimationSet animSet)
	{
		LoadAnimationSet(animation,animSet);
	}
	
	public static void LoadAnimationSet(Animation anim, AnimationSet animSet)
	{
		// Without an Animation nothing is loaded; null clips are skipped, and each clip is added
		// under its own name.
		if(anim == null)
			return;

		for(int n = 0; n < animSet.animationClips.Count;n++) {
			if(animSet.animationClips[n] != null)
				anim.AddClip(animSet.animationClips[n],animSet.animationClips[n].name);
		}
	}
}
