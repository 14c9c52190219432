using UnityEngine;

/// <summary>
/// The textured quad of an MUIImage, as large as its texture rectangle times its scale and centred
/// on its transform. Nothing is drawn; it keeps the state a renderer would draw.
/// </summary>
public class MUISprite : MonoBehaviour
{
	public event System.Action OnSpriteRebuild;

	private Texture2D texture;
	private Rect texCoords;
	private bool isOpaque;
	private Color color = Color.white;
	private float alpha = 1.0f;
	private Vector2 scale = Vector2.one;
	private Rect clipRect;
	private int[] scale9Grid = new int[4];
	private bool scale9GridHideCenter;
	private Vector2 size;

	public void SetTexture(Texture2D texture, Rect texCoords, bool isOpaque)
	{
		this.texture = texture;
		this.texCoords = texCoords;
		this.isOpaque = isOpaque;
		Rebuild();
	}

	public void SetColor(Color color)
	{
		this.color = color;
	}

	public void SetOpaque(bool isOpaque)
	{
		this.isOpaque = isOpaque;
	}

	public void SetAlpha(float alpha)
	{
		this.alpha = alpha;
	}

	public void SetScale9Grid(int left, int right, int top, int bottom, bool hideCenter)
	{
		scale9Grid = new int[] { left, right, top, bottom };
		scale9GridHideCenter = hideCenter;
	}

	public void SetScale(Vector2 scale)
	{
		this.scale = scale;
		Rebuild();
	}

	public void ResizeToTexture()
	{
		Rebuild();
	}

	/// <summary>
	/// A clipping rectangle of zero size clips nothing.
	/// </summary>
	public void Clip(Rect worldClip)
	{
		clipRect = worldClip;
	}

	public void MUIUpdate()
	{
	}

	public Rect GetNonClippedBounds()
	{
		return new Rect(-size.x * 0.5f, -size.y * 0.5f, size.x, size.y);
	}

	public Rect GetBounds()
	{
		Rect bounds = GetNonClippedBounds();
		if (clipRect.width == 0 || clipRect.height == 0)
		{
			return bounds;
		}

		Vector3 pos = transform.position;
		float xMin = Mathf.Max(bounds.xMin, clipRect.xMin - pos.x);
		float yMin = Mathf.Max(bounds.yMin, clipRect.yMin - pos.y);
		float xMax = Mathf.Min(bounds.xMax, clipRect.xMax - pos.x);
		float yMax = Mathf.Min(bounds.yMax, clipRect.yMax - pos.y);
		return new Rect(xMin, yMin, Mathf.Max(0, xMax - xMin), Mathf.Max(0, yMax - yMin));
	}

	/// <summary>
	/// Recomputes the size and tells the image when it has changed.
	/// </summary>
	private void Rebuild()
	{
		Vector2 newSize = Vector2.zero;
		if (texture != null)
		{
			newSize = new Vector2(texCoords.width * texture.width * scale.x, texCoords.height * texture.height * scale.y);
		}

		if (newSize != size)
		{
			size = newSize;
			if (OnSpriteRebuild != null)
			{
				OnSpriteRebuild();
			}
		}
	}
}
