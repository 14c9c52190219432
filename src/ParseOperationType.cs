/*
 * Operation kinds Normal, User and Login, numbered 0 to 2.
 */
using UnityEngine;

public enum ParseOperationType
{
    Normal = 0,
    User,
    Login
}
