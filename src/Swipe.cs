using UnityEngine;

public enum Swipe
{
    /// <summary>
    /// Swipe direction read from touch input.
    /// </summary>
    None,
    Left,
    Right,
    Up,
    Down
}
