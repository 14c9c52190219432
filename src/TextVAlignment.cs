using UnityEngine;

public enum TextVAlignment
{
    /// <summary>
    /// Vertical text alignment.
    /// </summary>
    Center,
    Top,
    Bottom,
}
