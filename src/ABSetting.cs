using UnityEngine;
using System;

/// \enum ABSetting
[Serializable]
public enum ABSetting
{
    /// <summary>
    /// Condition for which variants a setting applies to.
    /// </summary>
    None,
    A,
    B,
    A_AND_B,
    A_OR_B,
}
