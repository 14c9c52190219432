// What the menu's other jobs need beside the base scene: the music player and its loops, the featured-games loader,
// the options sliders' drag, the upgrade rows' pips, and the debug menu with the debug screen (a Dev or Debug build shows them; such a build's
// player is a development one).
using UnityEngine;

public static partial class SceneBuilder
{
	static void BuildJobs()
	{
		Runtime.debugBuild = GeneratedBuild.type != BuildType.Store;
		GlobalSounds sounds = GameObject.Find("GlobalSounds").GetComponent<GlobalSounds>();
		sounds.mainMenuLoop = Sound("MainMenuLoop");
		sounds.inGameMusicLoop = new[] { Sound("InGameLoop") };
		Obj("iOSMusicManager", null, typeof(AudioSource), typeof(iOSMusicManager));
		Obj("ApplifierLoader", null, typeof(ApplifierLoader));
		GUIOptionsScreen options = initializer.screenPrefabs.Find(t => t.GetComponent<GUIOptionsScreen>() != null).GetComponent<GUIOptionsScreen>();
		options.sliderMusic.gameObject.AddComponent<MUIListScroller>();
		options.sliderSFX.gameObject.AddComponent<MUIListScroller>();
		foreach (MUIImage pip in AssetManager.instance.GetAsset<Transform>("UpgradableItemEntry").GetComponentsInChildren<MUIImage>(true))
			if (pip.name.StartsWith("upgrade"))
				Art(pip, 12f, 12f);
		DebugScreens();
	}

	// The menu's toggle button and list, a row prefab per kind of entry, and the debug screen with its test buttons, moved
	// inside the menu so that the menu shows and hides it; under ParentOfDisabled, where the game finds the debug screen.
	static void DebugScreens()
	{
		MUIScreen screen = Obj("DebugMenu", GameObject.Find("ParentOfDisabled").transform, typeof(MUIScreen), typeof(CustomizableDebugMenu)).GetComponent<MUIScreen>();
		Bounds(screen, 480, 800);
		screen.transform.localPosition = new Vector3(0f, 0f, -5f);
		Text(Button(screen, "BtnDebugMenu", -190f, 370f, 80f, 50f), "Text_DebugMenu", 0f, 0f, "Debug");
		MUIList list = Element<MUIList>(screen, "list", -230f, 330f);
		list.type = ListType.Vertical;
		list.clippingWidth = 240;
		list.clippingHeight = 660;
		CustomizableDebugMenu menu = screen.GetComponent<CustomizableDebugMenu>();
		MUIScreen info = Obj("InfoDebugMenuEntry", null, typeof(MUIScreen)).GetComponent<MUIScreen>();
		Bounds(info, 240, 50);
		Text(info, "info", 0f, 0f, "", "info");
		menu.infoPrefab = Runtime.MakePrefab(info.gameObject).transform;
		MUIScreen row = Obj("OneButtonDebugMenuEntry", null, typeof(MUIScreen)).GetComponent<MUIScreen>();
		Bounds(row, 240, 50);
		Text(row, "buttonName", -40f, 0f, "", "buttonName");
		Button(row, "button", 80f, 0f, 60f, 40f, "buttonCallback");
		menu.oneButtonPrefab = Runtime.MakePrefab(row.gameObject).transform;

		Transform debugScreen = initializer.screenPrefabs.Find(t => t.GetComponent<GUIDebugScreen>() != null);
		initializer.screenPrefabs.Remove(debugScreen);
		GUIDebugScreen debug = ((Transform)Object.Instantiate(debugScreen)).GetComponent<GUIDebugScreen>();
		debug.transform.parent = screen.transform;
		debug.purchaseTest = Button(debug, "BtnPurchaseTest", -190f, -385f, 90f, 24f);
		debug.dialogTest = Button(debug, "BtnDialogTest", 190f, -385f, 90f, 24f);
	}
}
