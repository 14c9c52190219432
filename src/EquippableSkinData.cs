/// <summary>
/// Data of EquippableSkinDataWrapper; no path loads it and the game reads none of it.
/// </summary>
[System.Serializable]
public class EquippableSkinData
{
}
