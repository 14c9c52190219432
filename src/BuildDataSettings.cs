/// <summary>
/// Serialised wrapper holding every BuildSetting entry in one array.
/// </summary>
[System.Serializable]
public class BuildDataSettings
{
	public BuildSetting[] entries;
}
