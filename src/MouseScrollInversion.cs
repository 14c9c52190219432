/*
 * Stores scroll inversion under the InvertScroll preference as 1 or -1 (default 1) and returns
 * that number as the slider value.
 */
using UnityEngine;

public class MouseScrollInversion : SliderBase
{
    public override float GetSliderValue()
    {
        return PlayerPrefs.GetInt("InvertScroll", 1);
    }

    public override void OnSliderUpdated(float val)
    {
        int invertValue = -1;
        // Slider values above 0.5 store 1; 0.5 or less stores -1.
        if (val > 0.5f) invertValue = 1;
        PlayerPrefs.SetInt("InvertScroll", invertValue);
    }
}
