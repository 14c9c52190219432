using UnityEngine;

/// <summary>
/// Ties a setting to the MUISlider on the same object: the slider shows the setting's value each
/// time it is enabled, and moving the slider updates the setting.
/// </summary>
public abstract class SliderBase : MonoBehaviour
{
	private MUISlider slider;

	public abstract float GetSliderValue();

	public abstract void OnSliderUpdated(float val);

	void Awake()
	{
		slider = GetComponent<MUISlider>();
		slider.AddCallback(OnSliderEvent);
	}

	void OnEnable()
	{
		slider.SetScrollValue(GetSliderValue());
	}

	private bool OnSliderEvent(MUIElement element, MUIEvent ev)
	{
		if (ev == MUIEvent.SliderChanged)
		{
			OnSliderUpdated(slider.GetScrollValue());
		}
		return false;
	}
}
