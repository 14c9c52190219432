// The UI of the scene: ParentOfDisabled with GUIInitializer and the screens (prefabs it instantiates), the dialogs,
// and the list rows. Positions are screen pixels from the screen's centre (480x800); buttons are 200x60 unless given.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneBuilder
{
	/// <summary>
	/// Set by BuildUI before any screen is built. Screens adds each screen prefab to this
	/// initializer's list, and DebugScreens later reads and edits that same list.
	/// </summary>
	static GUIInitializer initializer;

	static void BuildUI()
	{
		GameObject parent = Obj("ParentOfDisabled", null, typeof(ParentOfDisabled));
		// The initializer must exist before the builders below run, because each of them ends by
		// adding its prefab to this list.
		initializer = Obj("GUIInitializer", parent.transform, typeof(GUIInitializer)).GetComponent<GUIInitializer>();
		// The prefabs land in screenPrefabs in the order these builders call Screens.
		MainScreen();
		ObjectivesScreen();
		StatsScreen();
		OptionsScreen();
		StoreScreens();
		HudScreen();
		PlayScreens();
		Dialogs();
		Rows();
	}

	static void MainScreen()
	{
		GUIMainScreen main = Screen<GUIMainScreen>();
		string[] buttons = { "BtnPlay", "BtnObjectives", "BtnOptions", "BtnStats", "BtnStore", "BtnMoreGames" };
		// The buttons sit 80 pixels apart from y 150 down to -250. Substring(3) drops "Btn", so
		// "BtnPlay" gets a text named "Text_Play" that shows "Play".
		for (int i = 0; i < buttons.Length; i++)
			Text(Button(main, buttons[i], 0f, 150f - i * 80f), "Text_" + buttons[i].Substring(3), 0f, 0f, buttons[i].Substring(3));
		// A zero size gives the pill no art. It is placed only as the parent of its text.
		main.storePill = Image(main, "storePill", 150f, -90f, 0f, 0f);
		main.storePillText = Text(main.storePill, "storePillText", 0f, 0f);
		Screens(main);
	}

	static void ObjectivesScreen()
	{
		GUIObjectivesScreen screen = Screen<GUIObjectivesScreen>();
		screen.objectiveCountText = Text(screen, "objectiveCountText", 0f, 350f);
		List(screen, JsonAssetDictionary.CHALLENGE_LIST);
		Screens(Back(screen));
	}

	static void StatsScreen()
	{
		GUIStatsScreen screen = Screen<GUIStatsScreen>();
		// The replacement key ("details") is kept on the element next to its text; the key is the
		// name the screen's code fills it by.
		screen.coinsText = Text(screen, "coinsText", -120f, 350f, "", "details");
		screen.multiplierText = Text(screen, "multiplierText", 120f, 350f, "", "details");
		screen.versionText = Text(screen, "versionText", 0f, 310f, "", "details");
		List(screen, JsonAssetDictionary.STATS_LIST);
		Screens(Back(screen));
	}

	static void OptionsScreen()
	{
		GUIOptionsScreen screen = Screen<GUIOptionsScreen>();
		// The text under the toggle is keyed "buttontext" and starts empty.
		screen.tutorialToggle = Button(screen, "tutorialToggle", 0f, 150f);
		Text(screen.tutorialToggle, "buttontext", 0f, 0f, "", "buttontext");
		screen.checkMark = Image(screen, "checkMark", 140f, 150f, 40f, 40f);
		// The music slider sits 50 pixels above the centre and the sound-effects slider 50 below.
		// BuildJobs later adds a list scroller to each one.
		screen.sliderMusic = Slider<SliderMusic>(screen, "sliderMusic", 50f);
		screen.sliderSFX = Slider<SliderSFX>(screen, "sliderSFX", -50f);
		Screens(Back(screen));
	}

	static void StoreScreens()
	{
		GUIInGameCurrencyStoreScreen store = Screen<GUIInGameCurrencyStoreScreen>();
		store.coinsText = Text(store, "coinsText", -100f, 350f, "", "details");
		// This 160 by 60 button is the only store button not placed at the default 200 by 60 size.
		Button(store, "BtnCoins", 120f, 350f, 160f, 60f);
		List(store, JsonAssetDictionary.IN_GAME_CURRENCY_STORE_LIST);
		Screens(Back(store));
		GUIRealCurrencyStoreScreen real = Screen<GUIRealCurrencyStoreScreen>();
		real.coinsText = Text(real, "coinsText", 0f, 350f, "", "details");
		List(real, JsonAssetDictionary.REAL_CURRENCY_STORE_LIST);
		Screens(Back(real));
	}

	static void HudScreen()
	{
		GUIHudScreen hud = Screen<GUIHudScreen>();
		// These plain objects carry no MUI component; they are only parents and markers for the
		// HUD's code.
		hud.dynamicParent = Obj("dynamicParent", hud.transform).transform;
		hud.ringPiece1 = Obj("ringPiece1", hud.transform);
		hud.ringPiece2 = Obj("ringPiece2", hud.transform);
		hud.shockwaveParent = Obj("shockwaveParent", hud.transform).transform;
		// ClampForever holds the clip's last frame once it ends, instead of stopping or looping.
		Anim(hud.shockwaveParent.gameObject, Clip("UI_ShockwaveEncroaching", 1f, WrapMode.ClampForever));
		hud.scoreText = Text(hud, "scoreText", -120f, 370f);
		hud.coinsText = Text(hud, "coinsText", 120f, 370f);
		hud.distanceText = Text(hud, "distanceText", 0f, 250f);
		hud.tutorialText = Text(hud, "tutorialText", 0f, 150f);
		hud.pauseText = Text(hud, "pauseText", 190f, 330f);
		hud.autoPilotReticle = Obj("autoPilotReticle", hud.transform).transform;
		hud.powerupMeter = Element<MUIObject>(hud, "powerupMeter", 0f, -250f);
		Text(hud.powerupMeter, "heading", 0f, 0f, "", "heading");
		hud.angleFlavor = Element<MUIObject>(hud, "angleFlavor", -200f, 0f);
		hud.distanceFlavor = Element<MUIObject>(hud, "distanceFlavor", 200f, 0f);
		Text(hud.angleFlavor, "angle", 0f, 0f, "", "angle");
		Text(hud.distanceFlavor, "distance", 0f, 0f, "", "distance");
		// Each notice is its own small screen 50 pixels above the centre. It carries a one-second
		// PowerupText_On clip and a value text named after it plus "Value", keyed by the given
		// key; most of the keys are empty.
		Func<string, string, MUIScreen> notice = (name, key) =>
		{
			MUIScreen screen = Element<MUIScreen>(hud, name, 0f, 50f);
			Anim(screen.gameObject, Clip("PowerupText_On", 1f, WrapMode.Once));
			Text(screen, name + "Value", 0f, 0f, "", key);
			return screen;
		};
		hud.superCoinText = notice("superCoinText", "coin_value");
		hud.lightSpeedText = notice("lightSpeedText", "");
		hud.warpSpeedText = notice("warpSpeedText", "");
		hud.autoPilotText = notice("autoPilotText", "");
		hud.secondChanceText = notice("secondChanceText", "");
		hud.cloakingDeviceText = notice("cloakingDeviceText", "");
		hud.tractorBeamText = notice("tractorBeamText", "");
		hud.tractorBeamGetReticle = notice("tractorBeamGetReticle", "");
		hud.tractorBeamGetValue = notice("tractorBeamGetValue", "text");
		hud.multiplierText = notice("multiplierText", "");
		hud.multiplierGetReticle = notice("multiplierGetReticle", "");
		hud.multiplierGetValue = notice("multiplierGetValue", "text");
		hud.lightSpeedScreen = HeadStart(hud, "LightSpeed", -120f);
		hud.warpSpeedScreen = HeadStart(hud, "WarpSpeed", 120f);
		Button(hud, "BtnPause", 190f, 370f, 80f, 50f);
		// All four HUD clips get the same 3-second length, which Animator gives every clip.
		Animator(hud, "LightSpeedOn", "WarpSpeedOn", "DistanceOn", "PowerupMeter");
		Screens(hud);
	}

	// A head-start button with its two texts, on a screen of its own.
	static MUIScreen HeadStart(GUIHudScreen hud, string name, float x)
	{
		// The screen name is lower-cased, e.g. "LightSpeed" gives "lightspeedScreen". Its button
		// keeps the original case ("LightSpeedButton"), with one text 45 pixels above it and one
		// 45 below.
		MUIScreen screen = Element<MUIScreen>(hud, name.ToLower() + "Screen", x, -300f);
		Button(screen, name + "Button", 0f, 0f);
		Text(screen, name + "Text", 0f, 45f);
		Text(screen, name + "Text2", 0f, -45f);
		return screen;
	}

	// The screens of a run beside the HUD: fade, pause, resume, results, the objective notification and the debug read-outs.
	static void PlayScreens()
	{
		GUIFadeScreen fade = Screen<GUIFadeScreen>();
		// The fade image is 480 by 800, covering the whole screen.
		fade.fadeImage = Image(fade, "fadeImage", 0f, 0f, 480f, 800f);
		fade.tutorialscreen = Element<MUIScreen>(fade, "tutorialscreen", 0f, 0f);
		Screens(fade);
		GUIPauseScreen pause = Screen<GUIPauseScreen>();
		pause.scoreParent = Stat(pause, "scoreParent", 300f);
		pause.distanceParent = Stat(pause, "distanceParent", 250f);
		pause.coinsParent = Stat(pause, "coinsParent", 200f);
		pause.multiplierParent = Stat(pause, "multiplierParent", 150f);
		pause.objectiveText = Text(pause, "objectiveText", 0f, 80f);
		Button(pause, "BtnResume", 0f, -50f);
		Button(pause, "BtnRetry", 0f, -130f);
		Button(pause, "BtnExit", 0f, -210f);
		Screens(pause);
		GUIResumeScreen resume = Screen<GUIResumeScreen>();
		// Animator returns the screen's Animation, and clips[0] is the 3-second "321Go" clip.
		// ResumeGame and DisableResumeScreen both fire at its last frame, after the two sounds at
		// 0 and 2.5 seconds.
		Animator(resume, "321Go").clips[0].events = new[] { Event("SFX_Play_321", 0f), Event("SFX_Play_Go", 2.5f), Event("ResumeGame", 3f),
			Event("DisableResumeScreen", 3f) };
		// The events need a receiving component on the same object for Unity to call them.
		resume.gameObject.AddComponent<AnimationEvents>();
		Screens(resume);
		GUIResultsScreen results = Screen<GUIResultsScreen>();
		results.flavorText = Text(results, "flavorText", 0f, 370f);
		results.scoreParent = Stat(results, "scoreParent", 320f);
		results.coinsParent = Stat(results, "coinsParent", 280f);
		results.distanceParent = Stat(results, "distanceParent", 240f);
		results.multiplierParent = Stat(results, "multiplierParent", 200f);
		// These images and icons have zero size, so they get no art and cannot be tapped. The
		// buttons beside them carry the art and the input.
		results.newHighScoreElement = Image(results, "newHighScoreElement", 200f, 320f, 0f, 0f);
		results.newHighDistanceElement = Image(results, "newHighDistanceElement", 200f, 240f, 0f, 0f);
		results.facebookButton = Button(results, "facebookButton", -150f, 120f, 100f, 60f);
		results.facebookIcon = Image(results, "facebookIcon", -150f, 120f, 0f, 0f);
		results.twitterButton = Button(results, "twitterButton", 150f, 120f, 100f, 60f);
		results.twitterIcon = Image(results, "twitterIcon", 150f, 120f, 0f, 0f);
		results.storePill = Image(results, "storePill", 0f, 40f, 0f, 0f);
		results.storePillText = Text(results.storePill, "storePillText", 0f, 0f);
		Text(Button(results, "BtnRetry", 0f, -50f), "Text_PlayAgain", 0f, 0f, "PlayAgain");
		Text(Button(results, "BtnExit", 0f, -130f), "Text_MainMenu", 0f, 0f, "MainMenu");
		Button(results, "BtnStore", 0f, -210f);
		Button(results, "BtnGameCenter", 0f, -290f);
		Screens(results);
		GUIChallengeNotificationScreen notification = Screen<GUIChallengeNotificationScreen>();
		Text(notification, "details", 0f, 300f, "", "details");
		Animator(notification, "NotificationOn");
		Screens(notification);
		// This prefab is added like the others, but BuildJobs takes it back out of screenPrefabs
		// and nests an instance of it under the debug menu.
		GUIDebugScreen debug = Screen<GUIDebugScreen>();
		debug.dynamicParent = Obj("dynamicParent", debug.transform).transform;
		debug.staticParent = Obj("staticParent", debug.transform).transform;
		// The read-outs stack 15 pixels apart, from y 390 down to 300.
		debug.fpsText = Text(debug, "fpsText", -150f, 390f);
		debug.multiplierText = Text(debug, "multiplierText", -150f, 375f);
		debug.speedText = Text(debug, "speedText", -150f, 360f);
		debug.realSpeedText = Text(debug, "realSpeedText", -150f, 345f);
		debug.timeScaleText = Text(debug, "timeScaleText", -150f, 330f);
		debug.distanceText = Text(debug, "distanceText", -150f, 315f);
		debug.powerupText = Text(debug, "powerupText", -150f, 300f);
		Screens(debug);
	}

	// A stat of a run: its heading and its value.
	static Transform Stat(MUIElement screen, string name, float y)
	{
		MUIObject parent = Element<MUIObject>(screen, name, 0f, y);
		// The heading sits 100 pixels left of the stat's centre and its value 100 pixels right.
		Text(parent, "heading", -100f, 0f, "", "heading");
		Text(parent, "details", 100f, 0f, "", "details");
		return parent.transform;
	}

	// The three dialogs DialogManager shows, above the screens (nearer the camera).
	static void Dialogs()
	{
		DialogManager dialogs = Obj("DialogManager", null, typeof(DialogManager)).GetComponent<DialogManager>();
		// The button counts are 0, 1 and 2; the status dialog gets only its title and message.
		dialogs.StatusDialogPrefab = Dialog("StatusDialog", 0);
		dialogs.OneButtonDialogPrefab = Dialog("OneButtonDialog", 1);
		dialogs.TwoButtonDialogPrefab = Dialog("TwoButtonDialog", 2);
	}

	static Transform Dialog(string name, int buttons)
	{
		MUIScreen dialog = Obj(name, null, typeof(MUIScreen)).GetComponent<MUIScreen>();
		Bounds(dialog, 400, 300);
		// A z of -10 puts dialogs in front of the screens, whose z is 0.
		dialog.transform.localPosition = new Vector3(0f, 0f, -10f);
		Text(dialog, "title", 0f, 120f, "", "title");
		Text(dialog, "message", 0f, 40f, "", "message");
		string[] keys = { "ok_button", "cancel_button" };
		// With one button it is centred at x 0. With two, i * 200 - 100 places them at -100 and
		// 100. Each button's text drops the underscore, so "ok_button" gets a text named and keyed
		// "okbuttontext".
		for (int i = 0; i < buttons; i++)
			Text(Button(dialog, keys[i], buttons == 1 ? 0f : i * 200f - 100f, -90f, 160f, 60f, keys[i]), keys[i].Replace("_", "") + "text", 0f, 0f, "",
				keys[i].Replace("_", "") + "text");
		return Runtime.MakePrefab(dialog.gameObject).transform;
	}

	// The list rows AssetManager gives the entries: each a 440-pixel-wide MUIScreen with the replacement-keyed children
	// its entry's Refresh fills, and its button at the right.
	static void Rows()
	{
		// Image(null, ...) creates the tick without a parent, and Add then moves it under the
		// row's screen.
		Row("ChallengeEntry", 90, "heading", "details", "achievement").Add(Image(null, "Complete", 180f, 0f, 0f, 0f));
		Row("StatEntry", 40, "heading", "details");
		Row("ListHeading", 40, "heading");
		Row("PurchasableCountEntry", 100, "header", "description", "price", "count").Button();
		Row("UpgradableItemEntry", 100, "header", "description", "price").Button().Images("money_icon", "upgrade0", "upgrade1", "upgrade2", "upgrade3",
			"upgrade4");
		Row("EquippableEntry", 100, "header", "selected", "clicktoselect", "price").Button().Images("money_icon");
		Row("DecalEntry", 100, "header", "selected", "clicktoselect", "price").Button().Images("money_icon");
		Row("RealCurrencyPurchaseEntry", 100, "heading", "description").Button().Add(Image(null, "Complete", 180f, 0f, 0f, 0f));
		Row("FreeCurrencyEntry", 100, "heading", "description").Button().Add(Image(null, "Complete", 180f, 0f, 0f, 0f));
		// Each row is registered once and the staging list is emptied, so a later call to Rows
		// starts from an empty list.
		foreach (RowBuilder row in rows)
			Asset(row.screen.gameObject);
		rows.Clear();
	}

	/// <summary>
	/// Rows created by Row wait here until Rows registers them as assets.
	/// </summary>
	static readonly List<RowBuilder> rows = new List<RowBuilder>();

	static RowBuilder Row(string name, int height, params string[] texts)
	{
		MUIScreen screen = Obj(name, null, typeof(MUIScreen)).GetComponent<MUIScreen>();
		Bounds(screen, 440, height);
		Image(screen, "icon", -190f, 0f, 0f, 0f).replacementKey = "icon";
		for (int i = 0; i < texts.Length; i++)
			Text(screen, texts[i], -40f, height * 0.5f - 12f - i * 20f, "", texts[i]);
		RowBuilder row = new RowBuilder { screen = screen };
		rows.Add(row);
		return row;
	}

	class RowBuilder
	{
		public MUIScreen screen;

		public RowBuilder Button()
		{
			// The row's button is 100 by 60, sits 160 to the right and is keyed "button".
			SceneBuilder.Button(screen, "button", 160f, 0f, 100f, 60f, "button");
			return this;
		}

		public RowBuilder Images(params string[] keys)
		{
			for (int i = 0; i < keys.Length; i++)
				Image(screen, keys[i], 60f + i * 14f, -35f, 0f, 0f).replacementKey = keys[i];
			return this;
		}

		public void Add(MUIElement element)
		{
			// Add returns nothing, so it has to be the last call in a chain.
			element.transform.parent = screen.transform;
		}
	}

	// A screen as GUIInitializer's prefab: full-screen bounds.
	static T Screen<T>() where T : MUIScreen
	{
		// The object is named after the screen's type, e.g. "GUIMainScreen".
		T screen = Obj(typeof(T).Name, null, typeof(T)).GetComponent<T>();
		Bounds(screen, 480, 800);
		return screen;
	}

	static void Screens(MUIScreen screen)
	{
		// The prefab is added to the initializer's list, so initializer must already be set.
		initializer.screenPrefabs.Add(Runtime.MakePrefab(screen.gameObject).transform);
	}

	static T Back<T>(T screen) where T : MUIScreen
	{
		// Back returns the same screen so a call can feed straight into Screens.
		Button(screen, "BtnBack", 0f, -350f);
		return screen;
	}

	static void Bounds(MUIScreen screen, int width, int height)
	{
		screen.boundsWidth = width;
		screen.boundsHeight = height;
	}

	// A vertical list filled by a ListInitializer from its data, between the screen's header and its Back button.
	static void List(MUIScreen screen, string dataPath)
	{
		// The list's clip area is 440 by 580 pixels from (-220, 290). It ends at y -290, above the
		// Back button at -350.
		MUIList list = Element<MUIList>(screen, "list", -220f, 290f);
		list.type = ListType.Vertical;
		list.clippingWidth = 440;
		list.clippingHeight = 580;
		Serialized(list.gameObject.AddComponent<ListInitializer>(), 0);
		// The data path is what the ListInitializer reads its entries from.
		list.GetComponent<ListInitializer>().listDataPath = dataPath;
	}

	static T Element<T>(Component parent, string name, float x, float y) where T : MUIElement
	{
		T element = Obj(name, parent == null ? null : parent.transform, typeof(T)).GetComponent<T>();
		// originalPosition is recorded equal to the starting position. A null parent leaves the
		// element at the root.
		element.transform.localPosition = new Vector3(x, y, 0f);
		element.originalPosition = element.transform.localPosition;
		return element;
	}

	static BitmapTextRenderer Text(Component parent, string name, float x, float y, string text = "", string key = "")
	{
		BitmapTextRenderer element = Element<BitmapTextRenderer>(parent, name, x, y);
		element.text = text;
		element.replacementKey = key;
		return element;
	}

	// An image of that size (blank art: a texture of the size); an empty size shows nothing.
	static MUIImage Image(Component parent, string name, float x, float y, float width, float height)
	{
		MUIImage image = Element<MUIImage>(parent, name, x, y);
		Art(image, width, height);
		return image;
	}

	/// <summary>
	/// Only the width is tested, so a width of 0 leaves textureAsset unset whatever the height. The
	/// texture's size is cut down to whole pixels, while pixelRect keeps the exact floats.
	/// </summary>
	static void Art(MUIImage image, float width, float height)
	{
		if (width <= 0f)
			return;
		MUITextureAsset art = ScriptableObject.CreateInstance<MUITextureAsset>();
		art.name = image.name;
		art.texture = new Texture2D((int)width, (int)height);
		art.pixelRect = new Rect(0f, 0f, width, height);
		image.textureAsset = art;
	}

	static MUIButton Button(Component parent, string name, float x, float y, float width = 200f, float height = 60f, string key = "")
	{
		MUIButton button = Element<MUIButton>(parent, name, x, y);
		Art(button, width, height);
		// Host's taps only find elements that accept input, so every button built here can be
		// tapped by name.
		button.acceptsInput = true;
		button.replacementKey = key;
		return button;
	}

	// A slider with its setting, its handle sliding 200 pixels to the right.
	static T Slider<T>(MUIElement screen, string name, float y) where T : SliderBase
	{
		// The handle starts 100 pixels left of the centre, is 40 by 40, and may slide up to 200
		// pixels.
		MUISlider slider = Element<MUISlider>(screen, name, -100f, y);
		Art(slider, 40f, 40f);
		slider.acceptsInput = true;
		slider.maximumSlidePixels = 200f;
		// The returned component is the setting added on the slider's own object, not the
		// MUISlider.
		return slider.gameObject.AddComponent<T>();
	}

	// A MUIAnimator playing each named UI clip on the screen's Animation.
	static Animation Animator(MUIElement screen, params string[] clips)
	{
		// Every clip is 3 seconds long and plays once. Each MUIAnimationData entry points at the
		// same Animation and names one of its clips.
		Animation animation = Anim(screen.gameObject, Array.ConvertAll(clips, c => Clip(c, 3f, WrapMode.Once)));
		MUIAnimator animator = screen.gameObject.AddComponent<MUIAnimator>();
		foreach (string clip in clips)
			animator.animationData.Add(new MUIAnimationData { animation = animation, animClipName = clip });
		return animation;
	}

	static AnimationEvent Event(string function, float time)
	{
		// The time is in seconds from the start of the clip the event is attached to.
		return new AnimationEvent { functionName = function, time = time };
	}
}
