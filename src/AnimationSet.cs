/*
 * Holds animation clips as an asset, free of duplicates and sorted by name after each add; Cleanup
 * drops entries whose clip is gone.
 */
using UnityEngine;
using System.Collections.Generic;
public class AnimationSet : ScriptableObject {

	public List<AnimationClip> animationClips = new List<AnimationClip>();
	
	public virtual void AddClip(AnimationClip clip)
	{        
		if(clip != null && animationClips.Contains(clip) == false) {
			animationClips.Add(clip);
			animationClips.Sort(( c1, c2 ) => {return c1.name.CompareTo(c2.name);});
		}
	}
	
	public virtual void Cleanup()
	{
		for(int n = 0; n < animationClips.Count; n++) {
			if(animationClips[n] == null) {
				animationClips.RemoveAt(n);
				n--;
			}
		}
	}
}
