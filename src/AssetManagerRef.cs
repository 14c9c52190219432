/// <summary>
/// A reference to an asset by the name AssetManager knows it under.
/// </summary>
[System.Serializable]
public class AssetManagerRef
{
	public string name;

	public static implicit operator string(AssetManagerRef assetRef)
	{
		return assetRef.name;
	}
}
