/// <summary>
/// The ship steers itself and fires at targets.
/// </summary>
public class PowerupAutoPilot : Powerup
{
	public PowerupAutoPilot() : base(PowerupTypes.AutoPilot)
	{
	}

	protected PowerupAutoPilot(float duration) : base(PowerupTypes.AutoPilot, duration)
	{
		countsTowardPowerupStat = false;
	}

	protected override void Turn(bool on)
	{
		GameManager.playerController.powerupAutoPilot = on;
		GUIHudScreen.instance.ToggleAutoPilotReticle(on);
		if (on)
		{
			GUIHudScreen.instance.ActivateAutoPilot();
		}
	}
}
