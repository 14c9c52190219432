/*
 * Click handlers receive the element, and enabled handlers also receive the flag and return a
 * bool.
 */
using UnityEngine;

public delegate void MUIClickCallback(MUIElement element);
public delegate bool MUIEnabledCallback(MUIElement element, bool enabled);
