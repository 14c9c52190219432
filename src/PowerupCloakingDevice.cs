/// <summary>
/// The ship passes through obstacles: its collider is off and the wall check spares obstacles.
/// </summary>
public class PowerupCloakingDevice : Powerup
{
	public PowerupCloakingDevice() : base(PowerupTypes.CloakingDevice)
	{
	}

	protected override void Turn(bool on)
	{
		GameManager.playerController.powerupCloakingDevice = on;
		GameManager.playerController.ToggleCollision(!on);
		if (on)
		{
			GUIHudScreen.instance.ActivateCloakingDevice();
		}
	}
}
