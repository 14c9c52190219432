/// <summary>
/// Settings of the build tool; the game reads none of them.
/// </summary>
[System.Serializable]
public class AutobuildData
{
}
