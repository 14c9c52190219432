using UnityEngine;

/// \enum MUISoundType
/// \brief describes the different sounds a button can make
/// <summary>
/// Values are pinned to 0, 1 and 2 so stored settings keep their meaning.
/// </summary>
public enum MUISoundType
{
    Default = 0,    /// < use the default settings for the button (the default MUISoundPlayer attached to MUIInput)
    Quiet = 1,      /// < use the no sound
    Custom = 2      /// < use the specified player (the MUISoundPlayer variable in MUIElement)
}
