using UnityEngine;

/// \enum MUISlideDirection
/// \brief direction a menu piece can slide
/// <summary>
/// The screen edge a piece enters from.
/// </summary>
public enum MUISlideDirection
{
    Bottom,  /// < from the bottom screen edge
    Top,     /// < from the top screen edge
    Left,    /// < from the left screen edge
    Right    /// < from the right screen edge
}
