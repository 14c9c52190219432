using UnityEngine;

/// \enum SoundInfoTypeEnum
/// \brief Describes the types of info that a sound can have.
/// <summary>
/// Start, Loop and End are the parts of one sound; the Breakable values are separate event
/// sounds.
/// </summary>
public enum SoundInfoTypeEnum
{
    Start,   /// < Intro of a sound.
    Loop,    /// < Looping part of a sound.
    End,     /// < Outro of a sound.
    BreakableDestroyed,  /// < Sound played when platform pieces break
    BreakableBounce,  /// < Sound played when platform pieces bounce
}

/// \enum SoundInfoRolloffMode
/// <summary>
/// Rolloff curve for a sound.
/// </summary>
public enum SoundInfoRolloffMode
{
    Linear,
    Logarithmic,
    Custom,
}
