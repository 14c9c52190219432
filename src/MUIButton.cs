using UnityEngine;

/// <summary>
/// The bool result reports whether the event was handled.
/// </summary>
public delegate bool MUICallback(MUIElement element, MUIEvent ev) ;
