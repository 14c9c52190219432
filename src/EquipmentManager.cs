using System.Collections.Generic;

/// <summary>
/// The item equipped in each slot of the equipment data (slot id to item id), saved with the game.
/// Every slot is present from AddDefaults on, holding its default item until another is equipped.
/// </summary>
public class EquipmentManager : Saveable
{
	public static EquipmentManager instance
	{
		get { return Singleton<EquipmentManager>.instance; }
	}

	public Dictionary<int, int> equipmentSlots = new Dictionary<int, int>();

	public override void AddDefaults()
	{
		foreach (EquippableSlot slot in ((EquipmentData)JsonManager.JsonData[JsonAssetDictionary.EQUIPMENT_SLOTS]).entries)
		{
			equipmentSlots[slot.id] = slot.defaultItem;
			AddDictionaryValue(slot.id.ToString(), equipmentSlots[slot.id]);
		}
	}

	public override void Load()
	{
		foreach (int slot in new List<int>(equipmentSlots.Keys))
		{
			equipmentSlots[slot] = (int)GetDictionaryValue(slot.ToString());
		}
	}

	public override void Save()
	{
		foreach (KeyValuePair<int, int> slot in equipmentSlots)
		{
			SetDictionaryValue(slot.Key.ToString(), slot.Value);
		}
	}
}
