/*
 * Full-screen colour fade. ActivateFade sets the colour and direction, then either applies the end
 * state at once when time is 0 or starts an animation. Update advances that animation with scaled
 * delta time, and a finished fade-off disables the screen. Starting any fade also hides the
 * tutorial screen.
 */
using UnityEngine;

public class GUIFadeScreen : MUIScreen
{
	public MUIImage fadeImage;
	public MUIScreen tutorialscreen;
	private float fadeTimer;
	private float fadeTime;
	private bool fadingOn = false;
	private bool isActive = false;

	public static GUIFadeScreen instance {
		get {
			return DisabledSingleton<GUIFadeScreen>.instance;
		}
	}

	protected void Start()
	{
		if(!initialized)
			MUIEnable();
	}

	public void ToggleTutorialImage(bool on)
	{
		if(tutorialscreen.enabled != on)
		{
			tutorialscreen.SetEnabled(on);
		}
	}

	public void ActivateWhiteFade(bool on, float time)
	{
		ActivateFade(Color.white, on, time);
	}

	public void ActivateBlackFade(bool on, float time)
	{
		ActivateFade(Color.black, on, time);
	}

	public void ActivateFade(Color color, bool on, float time)
	{
		fadeTimer = 0f;
		fadeTime = time;
		fadingOn = on;
		fadeImage.SetColor(color);

		// Zero time leaves isActive false, so Update never divides by a zero fadeTime.
		if(time == 0f)	// immediate
		{
			if(fadingOn && !enabled)	// fade on
			{
				SetEnabled(true);
				
				SetAlpha(1f);
			}
			else if(!fadingOn && enabled)	// fade off
			{
				SetEnabled(false);
			}
		}
		else // animated
		{
			if(!enabled)
				SetEnabled(true);
			
			if(fadingOn)	// will fade from top
			{
				SetAlpha(0f);
			}
			else if(!fadingOn)	// will fade from bottom
			{
				SetAlpha(1f);
			}
			
			isActive = true;
		}

		tutorialscreen.SetEnabled(false);

		MUIUpdate();
	}

	public override void Update()
	{
		base.Update ();
		
		if(!isActive)
			return;

		fadeTimer += Time.deltaTime;

		// Fraction of the fade elapsed, inverted when fading off. With fadeTime 0.5, alpha after
		// 0.25 s is 0.5 in both directions, rising for fade-on and falling for fade-off.
		float pct = fadeTimer / fadeTime;

		if(!fadingOn)
			pct = 1f - pct;

		SetAlpha(pct);

		if(fadingOn && pct >= 1f)
		{
			isActive = false;
		}
		else if(!fadingOn && pct <= 0f)
		{
			isActive = false;
			SetEnabled(false);
		}
	}
}
