using UnityEngine;

/// \enum BuildMode
/// \brief The three possible options for build modes: final, release, and debug.
/// <summary>
/// Build flavour, ordered from final to debug.
/// </summary>
public enum BuildMode
{
    final,
    release,
    debug
}
