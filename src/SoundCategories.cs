using UnityEngine;

/// \enum SoundCategories
/// \brief Describes the different categories of sound.
/// <summary>
/// Default is -1, so NumCategories counts only the categories from 0 upward.
/// </summary>
public enum SoundCategories
{
    Default = -1,
    Collectibles = 0,
    Interface,
    Skater,
    Board,
    NumCategories,
}
