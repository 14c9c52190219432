/*
 * Defines a store row for equippable items that are bought once with in-game currency and then
 * selected for a slot. CreateIfValid uses the "EquippableEntry" prefab for the ship slot and
 * "DecalEntry" for any other slot. Refresh shows a price and money icon while the item is unowned,
 * and a selected or click-to-select label once it is owned. A click buys an unowned item and
 * equips it at once, or equips an owned one. The change then goes through GameManager.UpdateShip
 * and SaveDataInterface.Save, and the list is refreshed.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EquippableEntry : SimplePurchasableData
{
	[DefaultNameField]
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef equippableNameEntry;

	[RequireType(typeof(EquippableItem))]
	public ManagedEntryRef item;

	[RequireType(typeof(EquippableSlot))]
	public ManagedEntryRef slot;

	[RequireType(typeof(Texture2D))]
	public AssetManagerRef icon;

	protected override Transform CreateIfValid()
	{
		if(slot.id == GameManager.slot_ship)
		{
			return Pool.Instantiate(AssetManager.instance.GetAsset<Transform>("EquippableEntry"));
		}
		else
		{
			return Pool.Instantiate(AssetManager.instance.GetAsset<Transform>("DecalEntry"));
		}
	}

	public override void Refresh(Transform t)
	{
		Dictionary<string, object> replacementDictionary = new Dictionary<string,object>();
		replacementDictionary["icon"] = icon;

		int itemCount = InventoryManager.instance.GetItemCount(item.id);
		string moneyIconString = string.Empty;
		// Typed object so each can hold either an empty string or a ManagedEntryRef. For an owned
		// item exactly one of the two gets a ref; for an unowned item both stay empty.
		object selectedString = string.Empty;
		object clickToSelectString = string.Empty;
		if(itemCount != 0)
		{
			// (int)item relies on a conversion defined on ManagedEntryRef to compare against the
			// slot's stored item value.
			if(EquipmentManager.instance.equipmentSlots[slot.id] == (int)item)
			{
				selectedString = new ManagedEntryRef(490589400);
			}
			else
			{
				clickToSelectString = new ManagedEntryRef(554183701);
			}
			moneyIconString = "clearMUIImage";	//	don't show the money icon
		}
		else
		{
			moneyIconString = "restoreMUIImage"; //	show the money icon
		}
		replacementDictionary["selected"] = selectedString;
		replacementDictionary["clicktoselect"] = clickToSelectString;
		replacementDictionary["header"] = equippableNameEntry;
		replacementDictionary["money_icon"] = moneyIconString;
		// Owned items show no price. Unowned items show "|" plus the N0 cost, so 2500 gives
		// "|2,500".
		string priceString = baseCurrencyCost.ToString("N0");
		if(itemCount != 0)
		{
			priceString = string.Empty;
		}
		else
		{
			priceString = "|" + priceString;
		}
		replacementDictionary["price"] = priceString;

		replacementDictionary["button"] = new MUIButton.ButtonReplacementData(PurchaseClickCallback, this);

		Util.DoReplacements(t, replacementDictionary);
	}

	public void PurchaseClickCallback(MUIElement element)
	{
		// itemCount picks the branch: 0 buys, 1 selects, and any other count only refreshes the
		// list.
		int itemCount = InventoryManager.instance.GetItemCount(item.id);

		//	-----------------------
		//	Purchasing
		//	-----------------------
		if(itemCount == 0) // player doesn't own the item
		{
			if(InventoryManager.instance.AttemptPurchase(baseCurrencyCost, premiumCurrencyCost, item.id))
			{
				//	-----------------------
				//	Engine
				//	-----------------------
				if((int)slot == GameManager.slot_ship)
				{
					ShipItem shipItem = (ShipItem)JsonManager.ManagedEntriesDictionary[typeof(ShipItem)][item.id];
					// A null lookup only skips analytics; the ship is still equipped and saved.
					if(shipItem != null)
					{
						string costStr = baseCurrencyCost.ToString("N0");
						string analyticsString = shipItem.displayName + " ($" + costStr + ")";
						AnalyticsManager.SessionStart();
						AnalyticsManager.GlobalEvent("ItemPurchase.Ship", analyticsString);
						AnalyticsManager.SessionEvent("ItemPurchase.Ship", analyticsString);
						AnalyticsManager.ReportSession();
					}
					// The slot is written first, then UpdateShip applies it and Save persists it,
					// so a bought item is equipped immediately.
					EquipmentManager.instance.equipmentSlots[slot.id] = (int)item;
					GameManager.UpdateShip();
					SaveDataInterface.Save();
				}
				else if ((int)slot == GameManager.slot_decal)
				{
					EquippableItem equipItem = JsonManager.ManagedEntriesDictionary[typeof(EquippableItem)][item.id] as EquippableItem;
					if(equipItem != null) 
					{
						string costStr = baseCurrencyCost.ToString("N0");
						string analyticsString = equipItem.displayName + " ($" + costStr + ")";
						AnalyticsManager.SessionStart();
						AnalyticsManager.GlobalEvent("ItemPurchase.Decal", analyticsString);
						AnalyticsManager.SessionEvent("ItemPurchase.Decal", analyticsString);
						AnalyticsManager.ReportSession();
					}
					EquipmentManager.instance.equipmentSlots[slot.id] = (int)item;
					GameManager.UpdateShip();
					SaveDataInterface.Save();
				}
			}
			else
			{
				PurchaseFailure();
			}
		}

		//	-----------------------
		//	Selecting
		//	-----------------------
		else if(itemCount == 1)
		{
			// Writes and saves only when the slot holds a different item, so clicking the equipped
			// item just refreshes.
			if(EquipmentManager.instance.equipmentSlots[slot.id] != (int)item)
			{
				EquipmentManager.instance.equipmentSlots[slot.id] = (int)item;
				GameManager.UpdateShip();
				SaveDataInterface.Save();
			}
		}

		// Runs in every case, including a failed purchase.
		ListEntryData.RefreshEntries(element);
	}
}

[System.Serializable]
public class EquippableEntryData
{
	public EquippableEntry[] entries;
}
