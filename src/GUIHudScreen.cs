/*
 * In-game HUD: pause and head-start buttons, powerup pop-up texts and reticles, a powerup meter,
 * tutorial text and distance markers. A shockwave animation is played at speed 0 and scrubbed by
 * hand. SetShockwavePct sets a target, and Update moves the current value toward it and writes it
 * as the clip time. When the HUD is shown, OnElementEnabled hides every pop-up so each run starts
 * clean. On low-end graphics devices the decorative parts are left off: the second ring piece,
 * flavor texts, pause text, reticles and the shockwave.
 */
using System.Collections.Generic;

using UnityEngine;

public class GUIHudScreen : GUIScreenBase
{
	public Transform dynamicParent;
	public Transform staticParent;

	public GameObject ringPiece1;
	public GameObject ringPiece2;

	public Transform shockwaveParent;
	public BitmapTextRenderer distanceText;
	public BitmapTextRenderer scoreText;
	public BitmapTextRenderer coinsText;
	public BitmapTextRenderer tutorialText;
	public MUIScreen superCoinText;
	public MUIScreen lightSpeedText;
	public MUIScreen warpSpeedText;
	public MUIScreen autoPilotText;
	public MUIScreen secondChanceText;
	public MUIScreen cloakingDeviceText;
	public MUIScreen tractorBeamText;
	public MUIScreen tractorBeamGetReticle;
	public MUIScreen tractorBeamGetValue;
	public MUIScreen multiplierText;
	public MUIScreen multiplierGetReticle;
	public MUIScreen multiplierGetValue;
	public MUIScreen lightSpeedScreen;
	public MUIScreen warpSpeedScreen;
	private bool tutorialTextEnabled = false;

	public Transform autoPilotReticle;

	public MUIObject powerupMeter;
	public MUIObject angleFlavor;
	public MUIObject distanceFlavor;
	public BitmapTextRenderer pauseText;

	/// <summary>
	/// shockwavePct is the value currently shown and idealShockwavePct the target; both lie in 0..1
	/// and are used directly as clip time in seconds.
	/// </summary>
	private float shockwavePct;
	private float idealShockwavePct;
	private MUIAnimator _animator;

	public float shockwaveEncroachSpeed = 1f;

	public static GUIHudScreen instance {
		get {
			return DisabledSingleton<GUIHudScreen>.instance;
		}
	}

	/// <summary>
	/// Looks up the MUIAnimator on first use and caches it.
	/// </summary>
	private MUIAnimator animator
	{
		get
		{
			if(_animator == null)
			{
				_animator = gameObject.GetComponent<MUIAnimator>();
			}
			return _animator;
		}
	}

	protected void Start()
	{
		if(!initialized)
			MUIEnable();

		// Buttons are found by element name, so these names must match the screen's children.
		this["BtnPause"].AddClickCallback(OnBtnPauseClicked);
		this["LightSpeedButton"].AddClickCallback(OnBtnLightSpeedClicked);
		this["WarpSpeedButton"].AddClickCallback(OnBtnWarpSpeedClicked);

		SetEnabledCallback(OnScreenEnabled);

		// Decorations stay hidden until the HUD is enabled.
		ringPiece1.SetActiveRecursively(false);
		ringPiece2.SetActiveRecursively(false);

		angleFlavor.SetEnabled(false);
		distanceFlavor.SetEnabled(false);
		pauseText.SetEnabled(false);
	}

	public void ToggleShockwave(bool on)
	{
		if(on)
		{
			// On low-end devices turning the shockwave on does nothing.
			if(!SystemIdentifier.instance.IsLowEndGraphicsDevice())
			{
				shockwaveParent.gameObject.SetActiveRecursively(true);

				shockwavePct = 0f;
				idealShockwavePct = 0f;

				// Speed 0 stops the clip from advancing by itself; its time is set from
				// shockwavePct instead.
				shockwaveParent.animation["UI_ShockwaveEncroaching"].speed = 0f;
				shockwaveParent.animation.Play("UI_ShockwaveEncroaching");
			}
		}
		else
		{
			shockwaveParent.gameObject.SetActiveRecursively(false);
		}
	}

	public void SetShockwavePct(float pct, bool setImmediately)
	{
		pct = Mathf.Clamp01(pct);

		// Compared after clamping, so out-of-range values that clamp to the current value and
		// target are ignored.
		if(pct == shockwavePct && pct == idealShockwavePct)
			return;

		idealShockwavePct = pct;

		// setImmediately jumps straight to the target. Otherwise Update eases toward it.
		if(setImmediately)
		{
			shockwavePct = idealShockwavePct;
			shockwaveParent.animation["UI_ShockwaveEncroaching"].time = idealShockwavePct;
		}
	}

	public override void Update ()
	{
		base.Update ();

		if(idealShockwavePct != shockwavePct)
		{
			float dir = 1f;
			float diff = Mathf.Abs(idealShockwavePct - shockwavePct);

			if(idealShockwavePct < shockwavePct)
			{
				dir = -1f;
			}

			// Steps toward the target at shockwaveEncroachSpeed per second of game time. From 0.2
			// toward 0.5 with speed 1 and delta 0.1, it goes to 0.3. A step at least as large as
			// the remaining gap snaps to the target, so 0.45 goes to 0.5 without overshooting.
			float amt = GameManager.deltaTime * shockwaveEncroachSpeed * dir;

			if(Mathf.Abs(amt) >= diff)
			{
				shockwavePct = idealShockwavePct;
			}
			else
			{
				shockwavePct += amt;
			}

			shockwaveParent.animation["UI_ShockwaveEncroaching"].time = shockwavePct;
		}
	}

	private void ToggleHudText(MUIScreen screen, bool on)
	{
		screen.SetEnabled(on);

		// The pop-up animation plays only when turning on; turning off just disables the screen.
		if(on)
		{
			screen.animation.Play("PowerupText_On");
		}
	}

	public void ActivateAutoPilot()
	{
		ToggleHudText(autoPilotText, true);
	}

	public void ActivateLightSpeed()
	{
		ToggleHudText(lightSpeedText, true);
	}

	public void ActivateWarpSpeed()
	{
		ToggleHudText(warpSpeedText, true);
	}

	public void ActivateSuperCoin(int coins)
	{
		// Replaces the coin_value token, so 50 coins shows "+50".
		Util.DoReplacements(superCoinText.transform,
			"coin_value", "+" + coins);
		ToggleHudText(superCoinText, true);
	}

	public void ActivateMultiplier(float multiplier)
	{
		ToggleHudText(multiplierText, true);
		Util.DoReplacements(multiplierGetValue.transform, "text", multiplier.ToString("N0") + "x");
		multiplierGetValue.SetEnabled(true);
		if(!SystemIdentifier.instance.IsLowEndGraphicsDevice())
		{
			multiplierGetReticle.SetEnabled(true);
		}
	}

	public void ActivateTractorBeam(float multiplier)
	{
		// The value label is shown only above 1x, so a 1x tractor beam shows just its text.
		if(multiplier > 1f)
		{
			Util.DoReplacements(tractorBeamGetValue.transform, "text", multiplier.ToString("N0") + "x");
			tractorBeamGetValue.SetEnabled(true);
		}
		ToggleHudText(tractorBeamText, true);

		if(!SystemIdentifier.instance.IsLowEndGraphicsDevice())
		{
			tractorBeamGetReticle.SetEnabled(true);
		}
	}

	public void ActivateCloakingDevice()
	{
		ToggleHudText(cloakingDeviceText, true);
	}

	public void ActivateSecondChance()
	{
		ToggleHudText(secondChanceText, true);
	}

	public void DeactivateMultiplier()
	{
		multiplierText.SetEnabled(false);
		multiplierGetValue.SetEnabled(false);
		multiplierGetReticle.SetEnabled(false);

	}

	public void DeactivateTractorBeam()
	{
		tractorBeamText.SetEnabled(false);
		tractorBeamGetValue.SetEnabled(false);
		tractorBeamGetReticle.SetEnabled(false);
	}

	public void ActivatePowerupMeter(string heading, float time)
	{
		if(powerupMeter != null)
		{
			// The heading is lowercased before it is put in. time is passed to the animator with
			// the meter clip.
			Util.DoReplacements(powerupMeter.transform, "heading", heading.ToLower());
			powerupMeter.SetEnabled(true);
			animator.PlayAnim("PowerupMeter", time);
		}
	}

	public void DeactivatePowerupMeter()
	{
		if(powerupMeter != null)
		{
			powerupMeter.SetEnabled(false);
			animator.StopAnim("PowerupMeter");
		}
	}


	public void ToggleAutoPilotReticle(bool on)
	{
		if(on)
		{
			if(!SystemIdentifier.instance.IsLowEndGraphicsDevice())
			{
				autoPilotReticle.gameObject.SetActiveRecursively(true);
			}
		}
		else
		{
			autoPilotReticle.gameObject.SetActiveRecursively(false);
		}
	}

	public override bool OnElementEnabled(MUIElement elem, bool on)
	{
		// Runs on both show and hide. The shockwave is always switched off here, so it must be
		// turned on again after the HUD appears.
		if(dynamicParent != null)
			dynamicParent.gameObject.active = on;

		ToggleShockwave(false);

		if(on)
		{
			ringPiece1.SetActiveRecursively(true);
			if(!SystemIdentifier.instance.IsLowEndGraphicsDevice())
			{
				ringPiece2.SetActiveRecursively(true);

				angleFlavor.SetEnabled(true);
				distanceFlavor.SetEnabled(true);
				pauseText.SetEnabled(true);
			}
			autoPilotReticle.gameObject.SetActiveRecursively(false);
			powerupMeter.gameObject.SetActiveRecursively(false);
			autoPilotText.SetEnabled(false);
			cloakingDeviceText.SetEnabled(false);
			superCoinText.SetEnabled(false);
			lightSpeedText.SetEnabled(false);
			warpSpeedText.SetEnabled(false);
			multiplierText.SetEnabled(false);
			multiplierGetValue.SetEnabled(false);
			multiplierGetReticle.SetEnabled(false);
			secondChanceText.SetEnabled(false);
			tractorBeamText.SetEnabled(false);
			tractorBeamGetValue.SetEnabled(false);
			tractorBeamGetReticle.SetEnabled(false);

			// Reports the HUD screen to analytics each time it is shown.
			Analytics.Screen("HUD");
		}
		else
		{
			ringPiece1.SetActiveRecursively(false);
			ringPiece2.SetActiveRecursively(false);
			angleFlavor.SetEnabledRecursively(false);
			distanceFlavor.SetEnabledRecursively(false);
			pauseText.SetEnabledRecursively(false);
		}

		return false;
	}

	public void Pause()
	{
		TogglePause(true);
	}
	
	public void UnPause()
	{
		TogglePause(false);
	}
	
	private void TogglePause(bool pause)
	{
		if(animator == null || animator.animationData == null ||
			animator.animationData.Count == 0)
			return;
		
		// Resuming sets every clip's speed to 1, whatever speed it had before the pause.
		for(int i = 0; i < animator.animationData.Count; ++i)
		{
			MUIAnimationData animData = animator.animationData[i];
			
			if(animData != null && animData.animation != null &&
				animData.animation[animData.animClipName] != null)
			{
				animData.animation[animData.animClipName].speed = pause ? 0f : 1f;
			}
		}
	}

	public void ActivateLightSpeedButton(int count)
	{
		// A count of zero or less hides the button. Otherwise the label is the localized name plus
		// the count, for example " (2)".
		if(count <= 0)
		{
			lightSpeedScreen.SetEnabled(false);
			return;
		}
		lightSpeedScreen["LightSpeedText"].SetText(Util.GetLocalizedString((ManagedEntryRef)16912825) + " (" + count + ")");
		lightSpeedScreen["LightSpeedText2"].SetText(Util.GetLocalizedString((ManagedEntryRef)568001768));
		lightSpeedScreen.SetEnabled(true);
		animator.PlayAnim("LightSpeedOn");
	}

	public void ActivateWarpSpeedButton(int count)
	{
		if(count <= 0)
		{
			warpSpeedScreen.SetEnabled(false);
			return;
		}
		warpSpeedScreen["WarpSpeedText"].SetText(Util.GetLocalizedString((ManagedEntryRef)1009319928) + " (" + count + ")");
		warpSpeedScreen["WarpSpeedText2"].SetText(Util.GetLocalizedString((ManagedEntryRef)1807945531));
		warpSpeedScreen.SetEnabled(true);
		animator.PlayAnim("WarpSpeedOn");
	}

	public void DeactivateHeadStartButtons()
	{
		if(lightSpeedScreen != null && lightSpeedScreen.enabled)
		{
			lightSpeedScreen.SetEnabled(false);
		}
		if(warpSpeedScreen != null && warpSpeedScreen.enabled)
		{
			warpSpeedScreen.SetEnabled(false);
		}
	}

	/// <summary>
	/// After a head start is used, both head-start buttons are hidden, so neither one can be
	/// clicked again.
	/// </summary>
	private void OnBtnLightSpeedClicked(MUIElement elem)
	{
		GameManager.instance.LightSpeed();
		DeactivateHeadStartButtons();
	}

	private void OnBtnWarpSpeedClicked(MUIElement elem)
	{
		GameManager.instance.WarpSpeed();
		DeactivateHeadStartButtons();
	}

	public void OnBtnPauseClicked(MUIElement elem)
	{
		GameManager.instance.PauseGame();
	}

	public void ActivateTutorial(ManagedEntryRef localizedText)
	{
		ActivateTutorial(localizedText, null);
	}

	private List<MUIElement> tutorialProps = new List<MUIElement>();

	public void ActivateTutorial(ManagedEntryRef localizedText, string[] propnames)
	{
		// A tutorial that is already showing is removed first, so the props enabled by the earlier
		// call are disabled.
		if(tutorialTextEnabled)
		{
			DeactivateTutorial();
		}
		tutorialTextEnabled = true;
		tutorialText.LocalizedStringRef = localizedText;
		if(propnames != null)
		{
			for(int i = 0; i < propnames.Length; ++i)
			{
				// Empty names and names with no matching element are skipped. Only the props that
				// were actually enabled are recorded for DeactivateTutorial.
				if(!string.IsNullOrEmpty(propnames[i]))
				{
					MUIElement elem = this[propnames[i]];
					if(elem != null)
					{
						elem.SetEnabled(true);
						tutorialProps.Add(elem);
					}
				}
			}
		}
		tutorialText.SetEnabled(true);
	}

	public void DeactivateTutorial()
	{
		// Does nothing unless a tutorial is showing, so repeated calls are harmless.
		if(!tutorialTextEnabled)
			return;

		tutorialTextEnabled = false;
		for(int i = 0; i < tutorialProps.Count; ++i)
		{
			if(tutorialProps[i] != null)
				tutorialProps[i].SetEnabled(false);
		}

		tutorialProps.Clear();
		if(tutorialText != null) tutorialText.SetEnabled(false);
	}

	public void DisplayDistanceMarker(string val)
	{
		distanceText.text = val;
		distanceText.SetEnabled(true);
		// The marker stays up until the HUD is hidden, when OnScreenEnabled turns it off and stops
		// this clip.
		animator.PlayAnim("DistanceOn");
	}

	public void ToggleTutorialMode(bool isTutorial)
	{
		// Score and coin counters are hidden during the tutorial and shown otherwise.
		scoreText.SetEnabled(!isTutorial);
		coinsText.SetEnabled(!isTutorial);
	}

	
	private bool OnScreenEnabled(MUIElement elem, bool on)
	{
		dynamicParent.gameObject.active = on;
		if(!on)
		{
			distanceText.SetEnabled(false);
			animator.StopAnim("DistanceOn");
		}
		
		return true;
	}
}
