using UnityEngine;

public enum ScreenEffectAnchor
{
    /// <summary>
    /// UI element an effect attaches to.
    /// </summary>
    None,
    HUD_HealthBar,
    HUD_ShieldBar
}
