/*
 * Wraps deserialized data in ScriptableObject classes, each pairing a path string with one data
 * object of a single type. All eight wrappers here are registered in
 * JsonAssetDictionary.SyncJsonDictionary against the asset path whose JSON they hold. They carry
 * no behaviour of their own.
 */
using UnityEngine;

[System.Serializable]
public class ChallengeDataWrapper: ScriptableObject
{
	public string path;
	public ChallengeData data;
}

[System.Serializable]
public class EquippableEntryDataWrapper: ScriptableObject
{
	public string path;
	public EquippableEntryData data;
}

[System.Serializable]
public class PurchasableCountEntryDataWrapper: ScriptableObject
{
	public string path;
	public PurchasableCountEntryData data;
}

[System.Serializable]
public class RealCurrencyPurchaseDataWrapper: ScriptableObject
{
	public string path;
	public RealCurrencyPurchaseData data;
}

[System.Serializable]
public class ShipItemDataWrapper: ScriptableObject
{
	public string path;
	public ShipItemData data;
}

[System.Serializable]
public class StatsDataWrapper: ScriptableObject
{
	public string path;
	public StatsData data;
}

[System.Serializable]
public class StatsListDataWrapper: ScriptableObject
{
	public string path;
	public StatsListData data;
}

[System.Serializable]
public class UpgradableItemEntryDataWrapper: ScriptableObject
{
	public string path;
	public UpgradableItemEntryData data;
}
