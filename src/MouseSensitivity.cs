/*
 * Maps a 0–1 slider to a stored mouse sensitivity between 1 and 10, and maps the stored value back
 * to the slider.
 */
using UnityEngine;

public class MouseSensitivity : SliderBase
{
    private float maxSensitivity = 10f;
    private float minSensitivity = 1f;

    public override float GetSliderValue()
    {
        float sensitivity = PlayerPrefs.GetFloat("Mouse Sensitivity", .3f);
        // This is the inverse of the Lerp below: a stored 5.5 gives (5.5 - 1) / 9 = 0.5.
        float mappedSensitivity = (sensitivity - minSensitivity) / (maxSensitivity - minSensitivity);

        return mappedSensitivity;
    }

    public override void OnSliderUpdated(float val)
    {
        // Clamping keeps the stored sensitivity within 1..10.
        float v = Mathf.Clamp01(val);

        v = Mathf.Lerp(minSensitivity, maxSensitivity, v);

        PlayerPrefs.SetFloat("Mouse Sensitivity", v);
    }
}
