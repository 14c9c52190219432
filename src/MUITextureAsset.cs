using UnityEngine;

/// <summary>
/// One image cut out of an atlas texture (pixelRect, in pixels from the bottom left), with its
/// nine-slice borders.
/// </summary>
public class MUITextureAsset : ScriptableObject
{
	public Texture2D texture;
	public Rect pixelRect;
	public bool useOpaqueShader;
	public int scale9GridBorderLeft;
	public int scale9GridBorderRight;
	public int scale9GridBorderTop;
	public int scale9GridBorderBottom;
	public bool scale9GridHideCenter;

	/// <summary>
	/// The image's rectangle in texture coordinates, 0 to 1.
	/// </summary>
	public Rect GetTexCoord()
	{
		return new Rect(pixelRect.x / texture.width, pixelRect.y / texture.height,
			pixelRect.width / texture.width, pixelRect.height / texture.height);
	}
}
