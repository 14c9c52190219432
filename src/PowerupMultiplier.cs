/// <summary>
/// Adds to the score multiplier: one more than the level of its upgrade. Copies stack.
/// </summary>
public class PowerupMultiplier : Powerup
{
	public float multiplier;

	public PowerupMultiplier() : base(PowerupTypes.Multiplier)
	{
		multiplier = 1 + GameManager.instance.GetPowerupLevel(type);
	}

	protected override void Turn(bool on)
	{
		GameManager.instance.AddScoreMultiplier(on ? multiplier : -multiplier);
		if (on)
		{
			GUIHudScreen.instance.ActivateMultiplier(multiplier);
		}
		else
		{
			GUIHudScreen.instance.DeactivateMultiplier();
		}
	}
}
