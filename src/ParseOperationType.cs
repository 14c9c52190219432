using UnityEngine;

public enum ParseOperationType
{
    /// <summary>
    /// Kind of request an operation makes.
    /// </summary>
    Normal = 0,
    User,
    Login
}
