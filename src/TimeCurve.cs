using UnityEngine;

[ExecuteInEditMode]
/// \enum TimeCurve
/// \brief The various time curves you can dynamically apply to an interpolation over time.
public enum TimeCurve
{
    /// <summary>
    /// Easing curve applied to an interpolation.
    /// </summary>
    Linear,
    Sin,
    Squared,
    Sqrt,
    BackEase,
}
