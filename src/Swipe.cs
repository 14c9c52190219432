/*
 * Swipe directions, with None at 0 meaning no swipe.
 */
using UnityEngine;

public enum Swipe
{
    None,
    Left,
    Right,
    Up,
    Down
}
