using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class PluginTests
{
	static ManagedEntryRef String(int id, string text)
	{
		if (!JsonManager.ManagedEntriesDictionary.ContainsKey(typeof(LocalizedStringEntry)))
			JsonManager.ManagedEntriesDictionary[typeof(LocalizedStringEntry)] = new Dictionary<int, ManagedEntry>();
		JsonManager.ManagedEntriesDictionary[typeof(LocalizedStringEntry)][id] = new LocalizedStringEntry { id = id, English = text };
		return new ManagedEntryRef(id);
	}

	// A dialog prefab whose texts show the given replacement keys.
	static Transform Dialog(string name, params string[] keys)
	{
		GameObject dialog = new GameObject(name, typeof(MUIScreen));
		foreach (string key in keys)
		{
			GameObject text = new GameObject(name + "_" + key, typeof(BitmapTextRenderer));
			text.transform.parent = dialog.transform;
			text.GetComponent<BitmapTextRenderer>().replacementKey = key;
		}
		return Runtime.MakePrefab(dialog).transform;
	}

	[Fact]
	public void RealMoneyPurchaseEndsUnpaidWithTheFailureDialog()
	{
		SceneBuilder.Prepare(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
		MasterObject._build = new BuildSetting();
		MasterObject.initialized = true;
		Analytics.StartGoogleSession("id", "domain");
		PurchaseStringData strings = new PurchaseStringData();
		strings.purchasingItemText = String(1, "Purchasing");
		strings.failedToPurchaseTitle = String(2, "Purchase failed");
		strings.failedToPurchaseMessage = String(3, "Not bought");
		JsonManager.JsonData[JsonAssetDictionary.PURCHASE_STRINGS_DATA] = strings;
		JsonManager.JsonData[JsonAssetDictionary.EQUIPMENT_SLOTS] = new EquipmentData { entries = new EquippableSlot[0] };

		Runtime.BeginScene();
		new GameObject("UI", typeof(MUISystem), typeof(MUISystemOptions), typeof(MUISounds), typeof(AudioSource));
		new GameObject("master", typeof(MasterObject)).GetComponent<MasterObject>().enabled = false;
		GameObject game = new GameObject("game", typeof(SimpleInventoryManager), typeof(ProgressionSpawner), typeof(PurchaseManager));
		game.GetComponent<ProgressionSpawner>().prefabs = new Transform[0];
		DialogManager dialogs = new GameObject("Dialogs").AddComponent<DialogManager>();
		dialogs.StatusDialogPrefab = Dialog("Status", "message");
		dialogs.TwoButtonDialogPrefab = Dialog("TwoButton", "title", "message");
		Runtime.EndScene();
		SaveDataInterface.Initialize(game, false);
		dialogs.Init();
		InventoryManager.instance.baseCurrency = 50;
		for (int i = 0; i < 5; i++)
			Runtime.Step(1f / 30f);
		Assert.True(PurchaseManager.succeededBillingSupport);

		RealCurrencyPurchaseEntry coins = new RealCurrencyPurchaseEntry();
		coins.androidProductIdentifier = "coins_1000";
		coins.baseCurrencyAmount = 1000;
		PurchaseManager.Purchase(coins);
		Assert.Equal("Purchasing", GameObject.Find("Status_message").GetComponent<BitmapTextRenderer>().text);
		Runtime.Step(1f / 30f);
		Runtime.Step(1f / 30f);

		Assert.Equal(PurchaseState.Failure, PurchaseManager.instance.state);
		Assert.Equal("Purchase failed", GameObject.Find("TwoButton_title").GetComponent<BitmapTextRenderer>().text);
		Assert.Equal(50, InventoryManager.instance.baseCurrency);
	}
}
