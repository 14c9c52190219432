/*
 * Slider that toggles fullscreen, storing the state in PlayerPrefs as 0 or 1, with 1 as the
 * default.
 */
using UnityEngine;

public class FullscreenToggle : SliderBase {
	public override float GetSliderValue()
	{
		return PlayerPrefs.GetInt("FullScreen", 1);
	}
	
	public override void OnSliderUpdated(float val)
	{
		int value = (int)GetSliderValue();
		// Below .5 switches off and above .5 switches on, and each only when the saved state
		// differs; exactly .5 changes nothing.
		if(val < .5f && value == 1) {
			value = 0;
			Screen.fullScreen = false;
		}
		else if(val > .5f && value == 0) {
			value = 1;
			Screen.fullScreen = true;
		}
		
		PlayerPrefs.SetInt("FullScreen", value);
		Application.runInBackground = false;
	}
}
