using UnityEngine;

/// \enum MUIButtonMode
/// \brief The true button mode only needs four states, but also needs the
/// "on" state if the button is on a toggle (see MUIButtonModeOnOff.cs for
/// the toggle \sa MUIButtonModeOnOff.cs
/// <summary>
/// Normal..Disabled must stay in the same order as the On* block, so a mode plus 4 gives its
/// toggled-on counterpart.
/// </summary>
public enum MUIButtonMode
{
    Normal,    /// < the normal normal button state
    Hover,     /// < the hover state of a button
    Active,    /// < a button has been pressed
    Disabled,  /// <  button is disabled
    OnNormal,
    OnHover,
    OnActive,
    OnDisabled,
    /// <summary>
    /// Count of modes, for sizing arrays indexed by mode.
    /// </summary>
    NumButtonModes
}
