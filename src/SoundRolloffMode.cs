using UnityEngine;

/// \enum SoundRolloffMode
/// \brief Same as AudioRolloffMode
/// <summary>
/// Keep this order the same as AudioRolloffMode so the values line up.
/// </summary>
public enum SoundRolloffMode
{
    Linear,
    Logarithmic,
    Custom,
}
