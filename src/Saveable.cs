using UnityEngine;

/// <summary>
/// A component whose state is saved. SaveDataInterface.Initialize calls Init, then AddDefaults,
/// then Load; SaveDataInterface.Save calls Save. Its values are kept under its class name and the
/// key, e.g. "SimpleInventoryManager_baseCurrency".
/// </summary>
public abstract class Saveable : MonoBehaviour
{
	public virtual void Init()
	{
	}

	public virtual void AddDefaults()
	{
	}

	public virtual void Load()
	{
	}

	public virtual void Save()
	{
	}

	string SaveKey(string key)
	{
		return GetType().Name + "_" + key;
	}

	protected void AddDictionaryValue(string key, object defaultValue)
	{
		SaveDataInterface.Add(SaveKey(key), defaultValue);
	}

	protected void SetDictionaryValue(string key, object value)
	{
		SaveDataInterface.Set(SaveKey(key), value);
	}

	protected object GetDictionaryValue(string key)
	{
		return SaveDataInterface.Get(SaveKey(key));
	}

	public void Increment(string key)
	{
		SetDictionaryValue(key, (int)GetDictionaryValue(key) + 1);
	}
}
