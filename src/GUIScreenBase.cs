/*
 * Base for screens that show or hide quality-specific elements and pass enable changes on to
 * OnScreenEnabled. On enable, low-end-only elements are shown on low-end devices and high-end-only
 * elements on other devices. Disabling leaves those elements untouched, and subclasses receive
 * OnScreenEnabled for both states.
 */
using UnityEngine;

public class GUIScreenBase : MUIScreen {

	public MUIElement[] lowEndOnlyElements = null;
	public MUIElement[] highEndOnlyElements = null;
	
	public virtual void OnScreenEnabled(bool on) {}
	
	public override bool OnElementEnabled(MUIElement elem, bool on) {
        if (on) {
            ToggleQualityElements(!SystemIdentifier.instance.IsLowEndGraphicsDevice());
        }
		OnScreenEnabled(on);
		return true;
	}
	
	private void ToggleQualityElements(bool isHighEnd) {
		if (lowEndOnlyElements != null) {
			for (int i = 0; i < lowEndOnlyElements.Length; i++) {
				if (null != lowEndOnlyElements[i]) {
					lowEndOnlyElements[i].SetEnabled(!isHighEnd);
				}
			}
		}
		if (highEndOnlyElements != null) {
			for (int i = 0; i < highEndOnlyElements.Length; i++) {
				if (null != highEndOnlyElements[i]) {
					highEndOnlyElements[i].SetEnabled(isHighEnd);
				}
			}
		}
	}
}
