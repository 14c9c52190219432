/// <summary>
/// A head start: the game runs faster for a while under autopilot. It ends only where an autopilot
/// may end.
/// </summary>
public class PowerupLightSpeed : Powerup
{
	float timeScale;

	public PowerupLightSpeed() : this(5f, 2f)
	{
	}

	protected PowerupLightSpeed(float duration, float timeScale) : base(PowerupTypes.AutoPilot, duration)
	{
		this.timeScale = timeScale;
		countsTowardPowerupStat = false;
	}

	protected override void Turn(bool on)
	{
		GameManager.playerController.powerupAutoPilot = on;
		GameManager.playerController.powerupSpeedBoost = on;
		GameManager.powerupTimeScale = on ? timeScale : 1f;
		if (on)
		{
			Show();
		}
		else
		{
			GUIHudScreen.instance.DeactivatePowerupMeter();
		}
	}

	protected virtual void Show()
	{
		GUIHudScreen.instance.ActivateLightSpeed();
		GUIHudScreen.instance.ActivatePowerupMeter(Util.GetLocalizedString((ManagedEntryRef)16912825), duration);
	}
}
