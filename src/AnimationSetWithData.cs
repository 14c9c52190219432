/*
 * Pairs animation clips with per-clip AnimData settings: transition targets for the normal, ground
 * and firing cases, a blend time and flags. The setters return the same object so calls can chain,
 * and naming the clip itself as a next target marks it looping. AnimationSetWithData ignores
 * AddClip, and its Cleanup reconciles the clip list with the data list by name and then sorts
 * both.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class AnimData {
	public string name = string.Empty;
	public string next = string.Empty;
	public string nextGround = string.Empty;
	public string nextFiring = string.Empty;
	public float blendTime;
	public float shootTime = -1f;
	public Vector3 distance;
	public bool distanceComputed;
	public bool looping;
	public bool lookAtPlayer;
	public bool overlay;
	
	public AnimData(string name)
	{
		this.name = name;
	}
	
	public AnimData SetNext(string next)
	{
		this.next = next;
		// Pointing next back at this clip marks it looping; the flag is not cleared when another
		// name is set later.
		if(next==name)
			looping = true;
		return this;
	}
	
	public AnimData SetLookAtPlayer(bool lookAtPlayer)
	{
		this.lookAtPlayer = lookAtPlayer;
		return this;
	}
	
	public AnimData SetNextGround(string nextGround)
	{
		this.nextGround = nextGround;
		if(nextGround==name)
			looping = true;
		return this;
	}
	
	public AnimData SetNextFiring(string nextFiring)
	{
		this.nextFiring = nextFiring;
		if(nextFiring==name)
			looping = true;
		return this;
	}
	
	public AnimData SetBlendTime(float blendTime)
	{
		this.blendTime = blendTime;
		return this;
	}
}

public class AnimationSetWithData : AnimationSet {
	
	public string rootName = "SD_Root";
	public List<AnimData> animData = new List<AnimData>();
	
	/// <summary>
	/// Empty, so AddClip on this type leaves the lists unchanged, including the call made from
	/// Cleanup.
	/// </summary>
	public override void AddClip(AnimationClip clip)
	{        
	}
	
	public override void Cleanup()
	{
		GeneratedPlugin.DebugLog("cleanup");
		for(int n = 0; n < animationClips.Count; n++) {
			if(animationClips[n] == null) {
				animationClips.RemoveAt(n);
				n--;
			}
			else if(!(n < animData.Count && animData[n] != null && animData[n].name == animationClips[n].name)) {
				bool match = false;
				for(int i = 0; i < animData.Count; i++) {
					if(animData[i] != null && animationClips[n].name == animData[i].name) {
							match = true;
						break;
					}
				}
				
				if(match == false) {
					AddClip(animationClips[n]);					
				}
			}
		}
		
		for(int n = 0; n < animData.Count; n++) {
			if(animData[n] == null) {
				animData.RemoveAt(n);
				n--;
			}
			else {
				bool match = false;
				// Only later entries are compared, so of several entries sharing one name the last
				// survives; each removal steps back to recheck the shifted slot.
				for(int i = n+1; i < animData.Count; i++) {
					if(animData[i].name == animData[n].name) {
						match = true;
						break;
					}
				}
				
				if(match) {
					animData.RemoveAt(n);
					n--;
				}
				else if(!(n < animationClips.Count && animationClips[n].name == animData[n].name)) {
					bool anotherMatch = false;
					for(int i = 0; i < animationClips.Count; i++) {
						if(animationClips[i].name == animData[n].name) {
							anotherMatch = true;
							break;
						}
					}
					
					if(anotherMatch == false) {
						animData.RemoveAt(n);
						n--;
					}
				}
			}
		}
		
		// Both lists end sorted by name, so when every clip has exactly one data entry they line
		// up index by index, which the index checks above test first.
		animationClips.Sort(( c1, c2 ) => {return c1.name.CompareTo(c2.name);});
		animData.Sort(( d1, d2 ) => {return d1.name.CompareTo(d2.name);});
	}
}
