using UnityEngine;

/// <summary>
/// Touches, with the mouse standing in for the first touch where there are none. Touch positions
/// are in screen heights, so a swipe length reads the same on every screen; the mouse position is
/// in pixels.
/// </summary>
public class InputEx
{
	public static Vector3 mousePosition
	{
		get { return Input.mousePosition; }
	}

	public static bool GetTouchPressed(int index)
	{
		if (index < Input.touchCount)
		{
			TouchPhase phase = Input.GetTouch(index).phase;
			return phase != TouchPhase.Ended && phase != TouchPhase.Canceled;
		}
		return index == 0 && Input.GetMouseButton(0);
	}

	/// <summary>
	/// A touch that went down on a UI element belongs to the UI.
	/// </summary>
	public static bool GetTouchHandled(int index)
	{
		return MUISystem.instance.mouseInfo[index].allMouseDownElements.Count > 0;
	}

	public static Vector2 GetTouchPos(int index)
	{
		Vector2 pos = index < Input.touchCount ? Input.GetTouch(index).position : (Vector2)Input.mousePosition;
		return pos / Screen.height;
	}
}
