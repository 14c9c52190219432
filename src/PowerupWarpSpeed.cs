/// <summary>
/// The longer, faster head start.
/// </summary>
public class PowerupWarpSpeed : PowerupLightSpeed
{
	public PowerupWarpSpeed() : base(8f, 3f)
	{
	}

	protected override void Show()
	{
		GUIHudScreen.instance.ActivateWarpSpeed();
		GUIHudScreen.instance.ActivatePowerupMeter(Util.GetLocalizedString((ManagedEntryRef)1009319928), duration);
	}
}
