using UnityEngine;

/// <summary>
/// The tractor beam: the coin collector grows so coins further off are pulled in, and each coin
/// counts once per level of the upgrade.
/// </summary>
public class PowerupCoinCollector : Powerup
{
	const float collectorScale = 4f;

	float coinMultiplier;

	public PowerupCoinCollector() : base(PowerupTypes.CoinCollector)
	{
		coinMultiplier = Mathf.Max(1, GameManager.instance.GetPowerupLevel(type));
	}

	protected override void Turn(bool on)
	{
		PlayerController player = GameManager.playerController;
		player.powerupMagnet = on;
		player.coinCollector.localScale = player.coinCollectorOriginalScale * (on ? collectorScale : 1f);
		GameManager.instance.SetCoinMultiplier(on ? coinMultiplier : 1f);
		if (on)
		{
			GUIHudScreen.instance.ActivateTractorBeam(coinMultiplier);
		}
		else
		{
			GUIHudScreen.instance.DeactivateTractorBeam();
		}
	}
}
