using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays a UI animation by clip name on every Animation listed with that clip.
/// </summary>
public class MUIAnimator : MonoBehaviour
{
	public List<MUIAnimationData> animationData = new List<MUIAnimationData>();

	public void PlayAnim(string name)
	{
		PlayAnim(name, 0f);
	}

	/// <summary>
	/// A duration above zero scales the speed so the clip lasts that long; otherwise it plays at
	/// normal speed. The clip always starts from its beginning.
	/// </summary>
	public void PlayAnim(string name, float duration)
	{
		foreach (MUIAnimationData data in animationData)
		{
			if (data.animClipName == name)
			{
				AnimationState state = data.animation[name];
				state.speed = duration > 0f ? state.length / duration : 1f;
				state.time = 0f;
				data.animation.Play(name);
			}
		}
	}

	public void StopAnim(string name)
	{
		foreach (MUIAnimationData data in animationData)
		{
			if (data.animClipName == name)
			{
				data.animation.Stop(name);
			}
		}
	}

	public bool IsPlaying(string name)
	{
		foreach (MUIAnimationData data in animationData)
		{
			if (data.animClipName == name && data.animation.IsPlaying(name))
			{
				return true;
			}
		}
		return false;
	}
}
