using UnityEngine;

/// \enum PlayerState
/// <summary>
/// Invalid is -1, so Spawning takes 0.
/// </summary>
public enum PlayerState
{
    Invalid = -1,
    Spawning,
    Active,
    Dying,
    Dead,
    Menu,
}
