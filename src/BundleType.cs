using UnityEngine;

/// \enum BundleType
/// \brief All possible bundle types.
/// <summary>
/// Kind of content a bundle carries.
/// </summary>
public enum BundleType
{
    Level,
    Assets,
    Music
}
