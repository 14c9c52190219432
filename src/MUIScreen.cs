using UnityEngine;

public class MUIScreen : MUIElement
{
	private static MUIElement dummy;

	public int boundsWidth;
	public int boundsHeight;

	private int oldBoundsWidth;
	private int oldBoundsHeight;

	/// <summary>
	/// A live element on a hidden object, returned where a lookup finds nothing so that callers can
	/// chain calls on the result.
	/// </summary>
	public static MUIElement dummyElement
	{
		get
		{
			if (dummy == null)
			{
				GameObject go = new GameObject("dummyElement");
				go.active = false;
				dummy = go.AddComponent<MUIElement>();
			}
			return dummy;
		}
	}

	public MUIElement this[string childName]
	{
		get
		{
			return FindChild(childName);
		}
	}

	public override void MUIUpdate()
	{
		if (boundsWidth != oldBoundsWidth || boundsHeight != oldBoundsHeight)
		{
			oldBoundsWidth = boundsWidth;
			oldBoundsHeight = boundsHeight;
			SetDirty(MUIDirtyUpdate.Bounds);
		}

		base.MUIUpdate();
	}

	/// <summary>
	/// The bounds are centred on the screen's position.
	/// </summary>
	protected override void UpdateCollisionBounds()
	{
		Rect bounds = new Rect(-boundsWidth * 0.5f, -boundsHeight * 0.5f, boundsWidth, boundsHeight);
		SetCollisionBounds(bounds, bounds);
	}
}
