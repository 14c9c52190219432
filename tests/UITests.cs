/*
 * Checks UI widgets in small scenes built by hand. BeginScene prepares a save folder and a UI
 * system object, and each test adds only the objects it needs before Runtime.EndScene. Step
 * advances the runtime by a 30th of a second. Touch feeds a press and a release through
 * Runtime.SetTouches, so clicks pass through the UI system's own input handling.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class UITests
{
	/// <summary>
	/// Adds a new object with component T under parent, x units along its local x.
	/// </summary>
	static T Add<T>(string name, Transform parent, float x) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, 0f, 0f);
		return go.AddComponent<T>();
	}

	// A 100 x 40 image that takes input, x pixels right of the screen's centre.
	static T Image<T>(string name, Transform parent, float x) where T : MUIImage
	{
		T image = Add<T>(name, parent, x);
		image.acceptsInput = true;
		image.textureAsset = ScriptableObject.CreateInstance<MUITextureAsset>();
		image.textureAsset.texture = new Texture2D(100, 40);
		image.textureAsset.pixelRect = new Rect(0f, 0f, 100f, 40f);
		return image;
	}

	static void BeginScene()
	{
		// Each test gets a fresh save folder. The UI object carries the system, options, sounds
		// and audio source components.
		SceneBuilder.Prepare(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
		Runtime.BeginScene();
		SceneBuilder.Obj("UI", null, typeof(MUISystem), typeof(MUISystemOptions), typeof(MUISounds), typeof(AudioSource));
	}

	static void Step()
	{
		Runtime.Step(1f / 30f);
	}

	// A touch that goes down at one point and up at another, x pixels right of the centre.
	static void Touch(float downX, float upX)
	{
		// Screen point (240, 400) is taken as the centre. The press and the release each take a
		// step, and the final empty step clears the touch so the next Touch starts fresh.
		Runtime.SetTouches(new Touch { position = new Vector2(240f + downX, 400f), phase = TouchPhase.Began });
		Step();
		Runtime.SetTouches(new Touch { position = new Vector2(240f + upX, 400f), phase = TouchPhase.Ended });
		Step();
		Runtime.SetTouches();
		Step();
	}

	[Fact]
	public void TouchOnTutorialToggleReachesOptionsScreenClickHandler()
	{
		BeginScene();
		// The options screen's toggle writes IsTutorialActive to this save.
		SaveDataInterface.Initialize(new GameObject("save"), false);
		Analytics.StartGoogleSession("id", "domain");
		GUIOptionsScreen options = Add<GUIOptionsScreen>("Options", null, 0f);
		options.tutorialToggle = Image<MUIButton>("Tutorial", options.transform, 0f);
		BitmapTextRenderer label = Add<BitmapTextRenderer>("TutorialText", options.transform, 0f);
		label.replacementKey = "buttontext";
		Runtime.EndScene();
		Step();

		// Released off the button: no click.
		Touch(30f, 200f);
		Assert.True((bool)SaveDataInterface.Get("IsTutorialActive"));
		// Pressing and releasing at x 30 stays inside the 100-wide button, which spans -50 to 50,
		// so this touch clicks; the release at 200 above fell outside.
		Touch(30f, 30f);
		Assert.False((bool)SaveDataInterface.Get("IsTutorialActive"));
		Assert.Equal("Tutorial: Disabled", label.text);
	}

	static void AddString(int id, string text)
	{
		// Creates the string table on first use; later calls overwrite an entry with the same id.
		if (!JsonManager.ManagedEntriesDictionary.ContainsKey(typeof(LocalizedStringEntry)))
			JsonManager.ManagedEntriesDictionary[typeof(LocalizedStringEntry)] = new Dictionary<int, ManagedEntry>();
		JsonManager.ManagedEntriesDictionary[typeof(LocalizedStringEntry)][id] = new LocalizedStringEntry { id = id, English = text };
	}

	[Fact]
	public void TwoButtonDialogButtonsRunTheirOwnCallbackAndClose()
	{
		BeginScene();
		// MasterObject is present but disabled.
		SceneBuilder.Obj("master", null, typeof(MasterObject)).GetComponent<MasterObject>().enabled = false;
		AddString(StringEntry.Yes, "Yes");
		AddString(StringEntry.No, "No");
		DialogManager dialogs = new GameObject("Dialogs").AddComponent<DialogManager>();
		MUIScreen dialog = Add<MUIScreen>("TwoButtonDialog", null, 0f);
		Image<MUIButton>("Ok", dialog.transform, -100f).replacementKey = "ok_button";
		Image<MUIButton>("Cancel", dialog.transform, 100f).replacementKey = "cancel_button";
		Add<BitmapTextRenderer>("OkText", dialog.transform, -100f).replacementKey = "okbuttontext";
		Add<BitmapTextRenderer>("CancelText", dialog.transform, 100f).replacementKey = "cancelbuttontext";
		// The dialog built above becomes the prefab each two-button dialog is made from.
		dialogs.TwoButtonDialogPrefab = Runtime.MakePrefab(dialog.gameObject).transform;
		GUIPauseScreen pause = Add<GUIPauseScreen>("Pause", null, 0f);
		Image<MUIButton>("BtnRetry", pause.transform, 0f);
		Runtime.EndScene();
		// Init runs after EndScene, once the scene holds the prefab and the pause screen.
		dialogs.Init();
		Step();

		// The pause screen's retry asks "Yes" (restart) or "No" (stay); "No" only closes the dialog.
		Touch(0f, 0f);
		Assert.True(dialogs.DialogActive());
		Assert.Equal("Yes", GameObject.Find("OkText").GetComponent<BitmapTextRenderer>().text);
		Assert.Equal("No", GameObject.Find("CancelText").GetComponent<BitmapTextRenderer>().text);
		// A touch at x 100 hits the Cancel button, labelled No.
		Touch(100f, 100f);
		Assert.False(dialogs.DialogActive());
		Assert.True(pause.enabled);

		string pressed = "";
		foreach (float x in new float[] { -100f, 100f })
		{
			// The -100 touch hits OK and the 100 touch hits Cancel, so each callback runs once, in
			// that order.
			dialogs.DoTwoButtonDialog("message", "title", e => pressed += "ok ", "OK", e => pressed += "cancel ", "Cancel");
			Touch(x, x);
			Assert.False(dialogs.DialogActive());
		}
		Assert.Equal("ok cancel ", pressed);

		// A queued dialog's data, updated once the dialog before it has closed, shows when it opens.
		int first = dialogs.DoTwoButtonDialog("first", "title", null, "Go", null, "Stay");
		// DoTwoButtonDialog returns an id, which UpdateDialogData uses to change the first
		// dialog's ok text.
		dialogs.DoTwoButtonDialog("second", "title", e => dialogs.UpdateDialogData(first, "okbuttontext", "Went"), "OK", null, "Cancel");
		Touch(-100f, -100f);
		Assert.Equal("Went", GameObject.Find("OkText").GetComponent<BitmapTextRenderer>().text);
	}

	[Fact]
	public void TheFullscreenSliderMovedOffTheStoredSideSwitchesTheDisplayThatWay()
	{
		BeginScene();
		GameObject go = new GameObject("Fullscreen");
		go.AddComponent<MUISlider>();
		FullscreenToggle toggle = go.AddComponent<FullscreenToggle>();
		Runtime.EndScene();
		// 0 switches to windowed and stores 0; because GetInt defaults to 1 here, the 0 read back
		// must have been written.
		toggle.OnSliderUpdated(0f);
		Assert.Equal(0, PlayerPrefs.GetInt("FullScreen", 1));
		Assert.False(Screen.fullScreen);
		toggle.OnSliderUpdated(1f);
		Assert.True(Screen.fullScreen);
	}

	[Fact]
	public void AListStretchedToBoundsCoversThemAroundItsParent()
	{
		BeginScene();
		MUIImage parent = Image<MUIImage>("Parent", null, 100f);
		MUIList list = Add<MUIList>("List", parent.transform, 0f);
		Runtime.EndScene();
		Step();
		// The list's world position ends at x 0 although its parent sits at x 100.
		list.StretchToBounds(200, 100);
		Assert.Equal(new Vector3(0f, 50f, 0f), list.transform.position);
	}

	[Fact]
	public void ChallengeNotificationsShowInTurnForTheirAnimationAndThenHide()
	{
		BeginScene();
		GUIChallengeNotificationScreen screen = Add<GUIChallengeNotificationScreen>("Notification", null, 0f);
		Animation animation = screen.gameObject.AddComponent<Animation>();
		// A one-second clip; 31 steps of 1/30 s, about 1.03 s, outlast it.
		animation.clips = new[] { new AnimationClip { name = "NotificationOn", length = 1f } };
		screen.gameObject.AddComponent<MUIAnimator>().animationData.Add(new MUIAnimationData { animation = animation, animClipName = "NotificationOn" });
		BitmapTextRenderer details = Add<BitmapTextRenderer>("Details", screen.transform, 0f);
		details.replacementKey = "details";
		Runtime.EndScene();
		Step();

		// The second notification waits until the first has played.
		screen.ShowNotification("first");
		screen.ShowNotification("second");
		Assert.Equal("first", details.text);
		for (int i = 0; i < 31; i++)
			Step();
		Assert.Equal("second", details.text);
		Assert.True(screen.enabled);
		// After the second one also plays, the screen disables itself.
		for (int i = 0; i < 31; i++)
			Step();
		Assert.False(screen.enabled);
	}
}
