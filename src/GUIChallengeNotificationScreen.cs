/*
 * Shows challenge notifications one at a time by filling the "details" text and playing the
 * NotificationOn animation; any arriving meanwhile wait in a first-in, first-out queue. Each
 * Update, once the animation has stopped, the next queued text is shown, or the screen is disabled
 * when none are left.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIChallengeNotificationScreen : MUIScreen
{
	MUIAnimator animator;

	bool isNotificationActive = false;

	List<string> queue = new List<string>();

	public static GUIChallengeNotificationScreen instance
	{
		get
		{
			return DisabledSingleton<GUIChallengeNotificationScreen>.instance;
		}
	}

	protected void Start()
	{
		// Enables the screen on Start if it has not been initialized yet.
		if (!initialized)
		{
			MUIEnable();
		}

		if (animator == null)
		{
			animator = GetComponent<MUIAnimator>();
		}
	}

	public void ShowNotification(string details)
	{
		if (isNotificationActive)
		{
			queue.Add(details);
		}
		else
		{
			ActivateNotification(details);
		}
	}

	void ActivateNotification(string details)
	{
		Util.DoReplacements(transform, "details", details);

		// Enables the screen only when it is off, so a queued notification reuses the open screen.
		if (!base.enabled)
		{
			SetEnabled(true);
		}

		isNotificationActive = true;
		if (animator != null)
		{
			animator.PlayAnim("NotificationOn");
		}
	}

	public override bool OnElementEnabled(MUIElement elem, bool on)
	{
		if (on)
		{
		}

		return true;
	}

	public override void Update()
	{
		base.Update();

		if (isNotificationActive &&
			!animator.IsPlaying("NotificationOn"))
		{
			if (queue.Count == 0)
			{
				SetEnabled(false);
				isNotificationActive = false;
			}
			else
			{
				// The oldest queued text is shown first, then removed.
				ActivateNotification(queue[0]);
				queue.RemoveAt(0);
			}
		}
	}
}
