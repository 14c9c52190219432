using UnityEngine;

/// <summary>
/// A draggable handle: its value, 0 to 1, moves it from its original position along its direction
/// by up to maximumSlidePixels.
/// </summary>
public class MUISlider : MUIImage
{
	public MUISlideDirection direction = MUISlideDirection.Right;
	public float maximumSlidePixels;
	public bool scaleWithContent;
	public float minimumScale;

	private float scrollValue;

	public float GetScrollValue()
	{
		return scrollValue;
	}

	public void SetScrollValue(float pct)
	{
		if (pct == scrollValue)
		{
			return;
		}

		scrollValue = pct;
		Vector3 dir = Vector3.down;
		switch (direction)
		{
		case MUISlideDirection.Right:
			dir = Vector3.right;
			break;
		case MUISlideDirection.Left:
			dir = Vector3.left;
			break;
		case MUISlideDirection.Top:
			dir = Vector3.up;
			break;
		}
		transform.localPosition = originalPosition + dir * (pct * maximumSlidePixels);
		DoEvent(MUIEvent.SliderChanged);
	}

	/// <summary>
	/// Sizes the handle, e.g. to the visible part of a list.
	/// </summary>
	public void SetContentScale(Vector2 scale)
	{
		SetLocalScale(scale);
	}
}
