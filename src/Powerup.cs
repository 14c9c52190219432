/// <summary>
/// A timed effect on the run: Activating for its first update, then Active while the timer counts
/// down from duration, Deactivating once it has run out and may end, then Done and off the
/// player's list. Turn switches the effect on or off.
/// </summary>
public abstract class Powerup
{
	public PowerupTypes type;
	public bool countsTowardPowerupStat = true;
	public PowerupState state = PowerupState.Done;
	public float timer;
	public float duration;
	public bool canDeactivate = true;

	protected Powerup(PowerupTypes type, float duration)
	{
		this.type = type;
		this.duration = duration;
	}

	/// <summary>
	/// Duration of a pickup: 5 seconds plus 2 a level of its upgrade.
	/// </summary>
	protected Powerup(PowerupTypes type) : this(type, 5f + 2f * GameManager.instance.GetPowerupLevel(type))
	{
	}

	public static bool IsStackable(PowerupTypes t)
	{
		return t == PowerupTypes.Multiplier;
	}

	protected abstract void Turn(bool on);

	public void Activate()
	{
		timer = duration;
		state = PowerupState.Activating;
		Turn(true);
	}

	public void OnUpdate(float dt)
	{
		switch (state)
		{
		case PowerupState.Activating:
			state = PowerupState.Active;
			break;
		case PowerupState.Active:
			timer -= dt;
			if (timer <= 0 && canDeactivate)
			{
				state = PowerupState.Deactivating;
			}
			break;
		case PowerupState.Deactivating:
			Cleanup(true);
			GameManager.playerController.powerups.Remove(this);
			break;
		}
	}

	public void Cleanup(bool finished)
	{
		if (state != PowerupState.Done)
		{
			Turn(false);
			state = PowerupState.Done;
		}
	}

	public string GetDebugString()
	{
		return type + " " + state + " " + timer.ToString("N1") + "\n";
	}
}
