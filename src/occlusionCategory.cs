using UnityEngine;

/// \enum occlusionCategory
/// \brief occlusion categories in CRI Atomcraft.
public enum occlusionCategory
{
    /// <summary>
    /// Starts at 0, in category order.
    /// </summary>
    ExtAmbience = 0,
    IntAmbience,
    Hallway,
    Custom1,
    Custom2,
}
