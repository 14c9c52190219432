/// <summary>
/// A short autopilot after an auto-repair revive; not counted as a pickup.
/// </summary>
public class PowerupReviveAutoPilot : PowerupAutoPilot
{
	public PowerupReviveAutoPilot() : base(3f)
	{
	}
}
