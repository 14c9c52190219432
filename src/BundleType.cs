using UnityEngine;

/// \enum BundleType
/// \brief All possible bundle types.
public enum BundleType
{
    /// <summary>
    /// Kind of content a bundle carries.
    /// </summary>
    Level,
    Assets,
    Music
}
