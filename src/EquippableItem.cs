/// <summary>
/// An Item that also names its prefab by its AssetManager asset name.
/// </summary>
[System.Serializable]
public class EquippableItem : Item
{
	[RequireType(typeof(UnityEngine.Transform))]
	public AssetManagerRef prefab;
}
