using UnityEngine;

[ExecuteInEditMode]
/// \enum TimeCurve
/// \brief The various time curves you can dynamically apply to an interpolation over time.
/// <summary>
/// Easing curve applied to an interpolation.
/// </summary>
public enum TimeCurve
{
    Linear,
    Sin,
    Squared,
    Sqrt,
    BackEase,
}
