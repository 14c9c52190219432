/*
 * Debug overlay showing frame rate, speeds, score multiplier, distance and active powerups, plus
 * two test buttons. Update measures FPS over half-second windows of real time and keeps a running
 * min and max. The setters are called from elsewhere and return at once outside debug builds. The
 * dialog test button steps through three dialog kinds, and FixedUpdate reads the same testIdx,
 * timer and lastId to close the status dialog two seconds later. FixedUpdate also turns
 * dynamicParent to the input rotation while a game runs unpaused.
 */
using System.Collections.Generic;

using UnityEngine;

public class GUIDebugScreen : MUIScreen
{
	public Transform dynamicParent;
	public Transform staticParent;
	public BitmapTextRenderer fpsText;
	public BitmapTextRenderer multiplierText;
	public BitmapTextRenderer speedText;
	public BitmapTextRenderer realSpeedText;
	public BitmapTextRenderer timeScaleText;
	public BitmapTextRenderer distanceText;
	public BitmapTextRenderer powerupText;

	public MUIButton purchaseTest;
	public MUIButton dialogTest;

	private int testIdx = 0;

	/// <summary>
	/// lastInterval, frames and fps make up one measurement window. frames counts Updates since
	/// lastInterval, which is a realtimeSinceStartup value, so changing the time scale does not
	/// change the measured rate.
	/// </summary>
	private double lastInterval;
	private int frames = 0;
	private float fps;
	private float timer;

	private float updateInterval = 0.5f;

	/// <summary>
	/// -1 means no value measured yet and is shown as ???.
	/// </summary>
	private float minfps = -1f;
	private float maxfps = -1f;

	/// <summary>
	/// Number of finished windows that update fps but are kept out of the min and max.
	/// </summary>
	private int skipUpdates = 5;

	public static GUIDebugScreen instance {
		get {
			return DisabledSingleton<GUIDebugScreen>.instance;
		}
	}

	/// <summary>
	/// Id of the status dialog opened by the third test click; FixedUpdate closes that dialog by
	/// this id.
	/// </summary>
	private int lastId = -1;
	protected void Start()
	{
		if(!initialized)
			MUIEnable();

		lastInterval = Time.realtimeSinceStartup;
		frames = 0;

		if (purchaseTest)
		{
			purchaseTest.AddClickCallback(PurchaseTestClicked);
		}

		if (dialogTest)
		{
			dialogTest.AddClickCallback(DialogTestClicked);
		}
	}

	private void PurchaseTestClicked(MUIElement element)
	{
		// Buys the first non-null entry met while enumerating the purchase entries. Nothing
		// happens if no entries of that type are registered.
		if(JsonManager.ManagedEntriesDictionary.ContainsKey(typeof(RealCurrencyPurchaseEntry)))
		{
			foreach(KeyValuePair<int, ManagedEntry> kvp in 
				JsonManager.ManagedEntriesDictionary[typeof(RealCurrencyPurchaseEntry)])
			{
				if(kvp.Value != null)
				{
					PurchaseManager.Purchase(kvp.Value as RealCurrencyPurchaseEntry);
					break;
				}
			}
		}
	}

	private void DialogTestClicked(MUIElement element)
	{
		// Each click shows the next dialog type: two-button, one-button, then status. After the
		// third click testIdx is 3 or more and FixedUpdate takes over.
		if (testIdx == 0)
		{
			DialogManager.instance.DoTwoButtonDialog("Message 2", "Title 2", null, "OK 2", null, "NO 2");
		}
		else if (testIdx == 1)
		{
			DialogManager.instance.DoOneButtonDialog("Message 1", "Title 1", null, "OK 1");
		}
		else if (testIdx == 2)
		{
			lastId = DialogManager.instance.DoStatusDialog("Status message");
		}
		++testIdx;
	}

	void FixedUpdate()
	{
		if (testIdx >= 3)
		{
			// Counts fixed-step time once the third dialog is up. At 2 seconds it closes the
			// status dialog and sets testIdx back to 0, so the next click starts again with the
			// two-button dialog.
			timer += Time.fixedDeltaTime;
			if (timer >= 2f)
			{
				DialogManager.instance.CloseDialog(lastId);
				timer = 0f;
				testIdx = 0;
			}
		}

		if(GameManager.instance != null && !GameManager.instance.IsPaused() && GameManager.inputManager != null)
		{
			dynamicParent.rotation = InputManager.zRotEuler;
		}
	}

	public void SetMultiplier(float tmp, float perm, float total)
	{
		if(!UnityEngine.Debug.isDebugBuild)
			return;
		
		// -1 for either part means unknown. For example, perm 2, tmp 1.5 and total 3.5 give "(2.0x
		// + 1.5x) = 3.5x"; total is shown as passed in and is not recomputed.
		if(tmp == -1 || perm == -1)
		{
			if(multiplierText != null)
				multiplierText.text = "???";
		}
		else if(multiplierText != null)
		{
			multiplierText.text = "(" + perm.ToString("N1") + "x + "
				+ tmp.ToString("N1") + "x) = " + total.ToString("N1") + "x";
		}
	}

	public void SetDistance(float dist)
	{
		if(!UnityEngine.Debug.isDebugBuild || distanceText == null)
			return;
		
		// A zero or negative distance counts as unknown. Otherwise N0 rounds and groups the digits
		// (1234.6 becomes "1,235" in an English culture), and a localized string follows.
		if(dist <= 0)
		{
			distanceText.text = "???";
		}
		else
		{
			distanceText.text = dist.ToString("N0") + Util.GetLocalizedString((ManagedEntryRef)1448940436);
		}
	}

	public void UpdatePowerups(List<Powerup> powerups)
	{
		if(!UnityEngine.Debug.isDebugBuild || powerupText == null)
			return;
		
		string powerupStr = string.Empty;

		if(powerups == null || powerups.Count == 0)
		{
			powerupStr = "None";
		}
		else
		{
			// Debug strings are joined with no separator, so each powerup's string must carry its
			// own spacing.
			for(int i = 0; i < powerups.Count; ++i)
			{
				powerupStr += powerups[i].GetDebugString();
			}
		}

		powerupText.text = powerupStr;
	}

	public void SetSpeeds(float mps, float mph, float timeScale)
	{
		if(!UnityEngine.Debug.isDebugBuild || 
			speedText == null ||
			realSpeedText == null ||
			timeScaleText == null)
			return;
		
		// Real speed is the reported speed times timeScale, so 10 m/s at 1.5x shows 15.0 m/s. The
		// time scale is written even when the speeds are unknown.
		if(mps == -1 || mph == -1)
		{
			if(speedText != null)
				speedText.text = "???";
			if(realSpeedText != null)
				realSpeedText.text = "???";
		}
		else
		{
			if(speedText != null)
				speedText.text = mps.ToString("N1") + " m/s (" + mph.ToString("N1") + " mph)";
			if(realSpeedText != null)
				realSpeedText.text = (mps * timeScale).ToString("N1") + " m/s (" + (mph * timeScale).ToString("N1") + " mph)";
		}
		if(timeScaleText != null)
		{
			
			timeScaleText.text = timeScale.ToString("N1") + "x";
		}
	}

	public override void Update ()
	{

		base.Update ();

		++frames;
		var timeNow = Time.realtimeSinceStartup;
		// Once more than updateInterval seconds of real time have passed, fps is frames divided by
		// the elapsed time: 30 frames in 0.52 s gives about 57.7. The window then restarts at
		// timeNow.
		if( timeNow > lastInterval + updateInterval )
		{
			fps = (float)(frames / (timeNow - lastInterval));

			if(skipUpdates > 0)
			{
				--skipUpdates;
			}
			else
			{
				if(minfps == -1 || fps < minfps)
					minfps = fps;
				if(maxfps == -1 || fps > maxfps)
					maxfps = fps;
			}

			frames = 0;
			lastInterval = timeNow;
			fpsText.text = fps.ToString("N1") + " fps (" + (minfps == -1 ? "???" : minfps.ToString("N1")) + " / " +
				(maxfps == -1 ? "???" : maxfps.ToString("N1")) + ")";
		}
	}
}
