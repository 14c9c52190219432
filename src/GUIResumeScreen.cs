/*
 * Plays the 321Go countdown each time the screen is enabled, caching its MUIAnimator on first
 * lookup and skipping playback when none is attached.
 */
using UnityEngine;

public class GUIResumeScreen : MUIScreen {

	public static GUIResumeScreen instance { get { return DisabledSingleton<GUIResumeScreen>.instance; } }
	
	MUIAnimator animator = null;
	
	void Start () {
		if (!initialized) MUIEnable();
	}
	
	public override bool OnElementEnabled(MUIElement elem, bool on) {
		if (on) {
			if(animator == null) {
				animator = GetComponent<MUIAnimator>();
			}
			if(animator != null) {
				animator.PlayAnim("321Go");
			}
		}
		return true;
	}
}
