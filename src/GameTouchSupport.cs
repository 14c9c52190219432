using UnityEngine;

/// \enum horzClip
public enum HorzClipType
{
	/// <summary>
	/// Horizontal side a panel is clipped on.
	/// </summary>
	Left, /// < left side of the panel.
	Right, /// < right side of the panel.
}

/// \enum vertClip
public enum VertClipType
{
	/// <summary>
	/// Vertical side a panel is clipped on.
	/// </summary>
	Bottom, /// < bottom of the panel.
	Top, /// < top of the panel.
}

/// \enum ListType
public enum ListType
{
    /// <summary>
    /// Direction a list lays out its elements.
    /// </summary>
    Horizontal, /// < The elements of the list are side by side.
    Vertical, /// < The elements of the list are above and below each other.
}

/// \struct TouchInfo
struct TouchInfo
{
	/// <summary>
	/// Per-touch state: down, pressed and up flag the phases of a touch, and handled marks a touch
	/// that has already been used.
	/// </summary>
	public Vector2 position;
	public Vector2 downPosition;
	public Vector2 deltaPosition;
	public bool down;
	public bool pressed;
	public bool up;
	public bool active;
	public bool handled;
}
