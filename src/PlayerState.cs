using UnityEngine;

/// \enum PlayerState
public enum PlayerState
{
    /// <summary>
    /// Invalid is -1, so Spawning takes 0.
    /// </summary>
    Invalid = -1,
    Spawning,
    Active,
    Dying,
    Dead,
    Menu,
}
