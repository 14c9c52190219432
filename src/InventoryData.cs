/// <summary>
/// Data of InventoryDataWrapper; no path loads it and the game reads none of it.
/// </summary>
[System.Serializable]
public class InventoryData
{
}
