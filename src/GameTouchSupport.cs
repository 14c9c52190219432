using UnityEngine;

/// \enum horzClip
/// <summary>
/// Horizontal side a panel is clipped on.
/// </summary>
public enum HorzClipType
{
	Left, /// < left side of the panel.
	Right, /// < right side of the panel.
}

/// \enum vertClip
/// <summary>
/// Vertical side a panel is clipped on.
/// </summary>
public enum VertClipType
{
	Bottom, /// < bottom of the panel.
	Top, /// < top of the panel.
}

/// \enum ListType
/// <summary>
/// Direction a list lays out its elements.
/// </summary>
public enum ListType
{
    Horizontal, /// < The elements of the list are side by side.
    Vertical, /// < The elements of the list are above and below each other.
}

/// \struct TouchInfo
/// <summary>
/// Per-touch state: down, pressed and up flag the phases of a touch, and handled marks a touch
/// that has already been used.
/// </summary>
struct TouchInfo
{
	public Vector2 position;
	public Vector2 downPosition;
	public Vector2 deltaPosition;
	public bool down;
	public bool pressed;
	public bool up;
	public bool active;
	public bool handled;
}
