/*
 * Serializable choice between None, A, B, A_AND_B and A_OR_B.
 */
using UnityEngine;
using System;

/// \enum ABSetting
[Serializable]
public enum ABSetting
{
    None,
    A,
    B,
    A_AND_B,
    A_OR_B,
}
