using UnityEngine;

/// <summary>
/// Closes each dialog after it has been active for NotificationTime seconds.
/// </summary>
public class NotificationManager : DialogManagerBase
{
	#region references	
	public static NotificationManager instance
	{
		get {return Singleton<NotificationManager>.instance;}
	}
	#endregion
	
	#region Notification Logic
	/// <summary>
	/// reference to our dialog, I know there is one in the base but there we don't know if its a notification or not so we keep this one for logic.
	/// </summary>
	protected DialogData currentNotification;
	
	/// <summary>
	/// how long an alert/notification should be on screen - NONMODAL
	/// </summary>
	public float NotificationTime = 2.0f;
	
	/// <summary>
	/// time elapsed on current dialog ( alert )
	/// </summary>
	float currentNotificationTime = 0f;
	#endregion
	
	/// <summary>
	/// when dialog is active keep calling refresh until its closed - for at least a certain amount of time
	/// </summary>
	void Update()
	{	
		// if the active dialog or notification is new then reset else if same then update
		if (activeDialog != null)
		{	
			// A reference comparison: the same dialog as on the previous frame.
			if (currentNotification == activeDialog)
			{
				currentNotificationTime += Time.deltaTime;
				// Closes on the first frame the total exceeds the limit, e.g. after about 121
				// frames at 60 fps with the default 2 seconds.
				if (currentNotificationTime > NotificationTime)
				{
					CloseDialog(true);
					Refresh();
				}
			}
			else
			{
				// A new dialog restarts the timer, and the frame it is first seen is not counted.
				currentNotification 	   = activeDialog;
				currentNotificationTime = 0f;
			}
		}
	}
}
