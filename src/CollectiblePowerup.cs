/*
 * On collection, timed powerups become a Powerup object handed to the player controller. Instant
 * ones act at once: the super coin awards coins by upgrade level, and destroy-obstacle counts a
 * hit and damages the parent LegoObstacle. A pickup sound is chosen, with a fallback from the
 * specific clip to the generic one, and played. The object then leaves the level generator's list
 * and returns to the pool.
 */
using UnityEngine;

public class CollectiblePowerup : CollectibleBase
{
	public PowerupTypes powerup;

	bool isTargeted = false;

	/// <summary>
	/// Set inside the switch; the DestroyObstacle branch leaves it as it was.
	/// </summary>
	AudioClip powerupSound = null;

	public bool IsTargeted()
	{
		return isTargeted;
	}

	public void ToggleTargeted(bool on)
	{
		isTargeted = on;
	}

	void OnEnable()
	{
		if (powerup == PowerupTypes.Multiplier)
		{
			// A new PowerupMultiplier is built only to read its multiplier for the label, e.g. 3
			// shows "3x".
			PowerupMultiplier pm = new PowerupMultiplier();
			Util.DoReplacements(transform, "text", pm.multiplier.ToString("N0") + "x");
		}
	}

	public override void Collect()
	{
		LegoObstacle parent = null;

		// The parent obstacle is used only by the DestroyObstacle case.
		if (transform.parent != null)
		{
			parent = transform.parent.GetComponent<LegoObstacle>();
		}			

		Powerup p = null;
		int powerupLevel = 0;

		switch (this.powerup)
		{
		case PowerupTypes.AutoPilot:
			p = new PowerupAutoPilot();
			if (GlobalSounds.instance != null)
			{
				if (GlobalSounds.instance.pickupAutopilot != null)
				{
					powerupSound = GlobalSounds.instance.pickupAutopilot;
				}
				else if (GlobalSounds.instance.pickupGeneric != null)
				{
					powerupSound = GlobalSounds.instance.pickupGeneric;
				}
			}
			break;
		case PowerupTypes.CoinCollector:
			p = new PowerupCoinCollector();
			if (GlobalSounds.instance != null)
			{
				if (GlobalSounds.instance.pickupTractorBeam != null)
				{
					powerupSound = GlobalSounds.instance.pickupTractorBeam;
				}
				else if (GlobalSounds.instance.pickupGeneric != null)
				{
					powerupSound = GlobalSounds.instance.pickupGeneric;
				}
			}
			break;
		case PowerupTypes.CloakingDevice:
			p = new PowerupCloakingDevice();
			if (GlobalSounds.instance != null)
			{
				if (GlobalSounds.instance.pickupCloak != null)
				{
					powerupSound = GlobalSounds.instance.pickupCloak;
				}
				else if (GlobalSounds.instance.pickupGeneric != null)
				{
					powerupSound = GlobalSounds.instance.pickupGeneric;
				}
			}
			break;
		case PowerupTypes.Multiplier:
			p = new PowerupMultiplier();
			if (GlobalSounds.instance != null)
			{
				if (GlobalSounds.instance.pickupMultiplier != null)
				{
					powerupSound = GlobalSounds.instance.pickupMultiplier;
				}
				else if (GlobalSounds.instance.pickupGeneric != null)
				{
					powerupSound = GlobalSounds.instance.pickupGeneric;
				}
			}
			break;
		case PowerupTypes.SuperCoin:
			powerupLevel = GameManager.instance.GetPowerupLevel(this.powerup);
			// Level 0 or any level above 5 gives 25; levels 1 to 5 give 50 to 150 in steps of 25.
			int coinValue = 25; // default value 
			switch (powerupLevel)
			{
			case 1:
				coinValue = 50;
				break;
			case 2:
				coinValue = 75;
				break;
			case 3:
				coinValue = 100;
				break;
			case 4:
				coinValue = 125;
				break;
			case 5:
				coinValue = 150;
				break;
			}

			GameManager.instance.AddCoin(coinValue);

			GameManager.instance.LogPowerup(this.powerup);

			GUIHudScreen.instance.ActivateSuperCoin(coinValue);

			if (GlobalSounds.instance != null)
			{
				if (GlobalSounds.instance.pickupSuperCoin != null)
				{
					powerupSound = GlobalSounds.instance.pickupSuperCoin;
				}
				else if (GlobalSounds.instance.pickupGeneric != null)
				{
					powerupSound = GlobalSounds.instance.pickupGeneric;
				}
			}

			break;
		case PowerupTypes.DestroyObstacle:
			// Counted even when there is no LegoObstacle parent to hit.
			GameManager.instance.targetsHit++;

			if (parent != null)
			{
				parent.TakeHit();
			}
			break;
		}

		// Instant types leave p null, so nothing is added to the player.
		if (p != null && GameManager.playerController != null)
		{
			GameManager.playerController.AddPowerup(p);
		}

		if (MUISounds.instance != null)
		{
			MUISounds.instance.PlayUISound(powerupSound);
		}

		LevelGenerator.instance.RemoveSpawnedObject(this.transform);

		Pool.Destroy(this.gameObject);
	}
}
