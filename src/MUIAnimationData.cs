using UnityEngine;

/// <summary>
/// Pairs an Animation component with the name of the clip it plays.
/// </summary>
[System.Serializable]
public class MUIAnimationData
{
	public Animation animation;
	public string animClipName;
}
