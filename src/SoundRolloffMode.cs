using UnityEngine;

/// \enum SoundRolloffMode
/// \brief Same as AudioRolloffMode
public enum SoundRolloffMode
{
    /// <summary>
    /// Keep this order the same as AudioRolloffMode so the values line up.
    /// </summary>
    Linear,
    Logarithmic,
    Custom,
}
