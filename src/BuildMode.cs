using UnityEngine;

/// \enum BuildMode
/// \brief The three possible options for build modes: final, release, and debug.
public enum BuildMode
{
    /// <summary>
    /// Build flavour, ordered from final to debug.
    /// </summary>
    final,
    release,
    debug
}
