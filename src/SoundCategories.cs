using UnityEngine;

/// \enum SoundCategories
/// \brief Describes the different categories of sound.
public enum SoundCategories
{
    /// <summary>
    /// Default is -1, so NumCategories counts only the categories from 0 upward.
    /// </summary>
    Default = -1,
    Collectibles = 0,
    Interface,
    Skater,
    Board,
    NumCategories,
}
