/*
 * Places a screen effect can be anchored: none, the health bar or the shield bar.
 */
using UnityEngine;

public enum ScreenEffectAnchor
{
    None,
    HUD_HealthBar,
    HUD_ShieldBar
}
