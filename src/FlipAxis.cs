using UnityEngine;

/// \enum FlipAxis
/// \brief Axis that would get flipped by flipX, flipY or flipZ
/// <summary>
/// Each name lists the plane that stays fixed; the flipped axis is the one left out.
/// </summary>
public enum FlipAxis
{
    YZ = 0,   // flip X
    XZ = 1,   // flip Y
    XY = 2,   // flip Z
    None = 3  //no flip
}
