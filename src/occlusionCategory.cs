using UnityEngine;

/// \enum occlusionCategory
/// \brief occlusion categories in CRI Atomcraft.
/// <summary>
/// Starts at 0, in category order.
/// </summary>
public enum occlusionCategory
{
    ExtAmbience = 0,
    IntAmbience,
    Hallway,
    Custom1,
    Custom2,
}
