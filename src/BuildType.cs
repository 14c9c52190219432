using UnityEngine;

/// \enum BuildType
/// \brief The three build flavours: Store (the final build, also called Release), Dev and Debug.
public enum BuildType
{
    Store,
    Dev,
    Debug,
    Release = Store
}
