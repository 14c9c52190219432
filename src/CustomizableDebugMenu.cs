/*
 * Adds two buttons to the base debug menu list: one adds 1000 to the inventory's base currency and
 * the other flips the main screen's enabled state. Each does nothing when its singleton is
 * missing.
 */
using UnityEngine;

public class CustomizableDebugMenu : DebugMenu {

	public override void InitList()
	{
		base.InitList();
		
		AddButtonEntry("Add Currency", GiveCurrencyCallback);
		AddButtonEntry("Toggle MainMenu", ToggleMainMenuCallback);
	}
	
	void GiveCurrencyCallback(MUIElement element)
	{
		if(InventoryManager.instance != null)
		{
			InventoryManager.instance.baseCurrency+= 1000;
		}
	}
	
	void ToggleMainMenuCallback(MUIElement element)
	{
		if(GUIMainScreen.instance != null)
		{
			GUIMainScreen.instance.SetEnabled(!GUIMainScreen.instance.enabled);
		}
	}
	
}
