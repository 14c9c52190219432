/*
 * Pairs an Animation component with the clip it should drive.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LegoAnimationData
{
	public Animation animation;
	public AnimationClip animClip;
}
