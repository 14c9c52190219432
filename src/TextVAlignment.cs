/*
 * Vertical text alignment; Center is 0, so it is the default value.
 */
using UnityEngine;

public enum TextVAlignment
{
    Center,
    Top,
    Bottom,
}
