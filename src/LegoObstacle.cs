/*
 * Obstacle piece with placement settings, a hit counter and two visual states. Each frame it shows
 * either the default or the destroyed object, and matches that object's auto-played clip speed to
 * the game time scale. Enabling resets hits and destruction, so the obstacle starts intact.
 */
using UnityEngine;
using System.Collections.Generic;

public class LegoObstacle : MonoBehaviour
{
	public ObstacleCategory category;
	public ObstacleType type;
	public ObstacleDifficulty difficulty;
	public bool		isCollidable 			= true;
	public bool		isCollectible;
	public bool		isPowerup;
	public bool		canBeAvoided			= true;
	public bool		allowOverlays			= true;
	public int 		numberOfHits;

	public int 		weaponSystemLevelRequired;

	public Transform entryPoint;
	public Transform exitPoint;

	public GameObject defaultState;
	public GameObject destroyedState;

	public float angleOffset;
	public float maxNonFatalCollisionDeltaAngle;
	public List<float> validAngles = new List<float>() {0f};
	internal List<float> usableAngles = new List<float>();
	internal float prevAngle		= -1;
	internal float usedAngle		= -1;
	public List<float> secondaryValidAngles 	= new List<float>();
	public List<float> validOverlayAngles 		= new List<float>();

	private bool isDestroyed;

	private int hitsTaken;

	private bool hasSetLength = false;
	protected float length = -1f;

	public virtual float GetLength()
	{
		if(!hasSetLength)
		{
			// Measured from local positions, so it does not depend on where the obstacle itself is
			// placed.
			length = (exitPoint.localPosition - entryPoint.localPosition).magnitude;
		}
		return length;
	}

	private void Update ()
	{
		UpdateDestroyed();
		UpdateAnimSpeeds();
	}

	public void TakeHit ()
	{
		hitsTaken++;
		// Destruction happens once, when hits reach numberOfHits, so a value of 0 or 1 destroys on
		// the first hit. The global count rises only then, and Update runs at once so the swap
		// shows in the same frame.
		if(hitsTaken >= numberOfHits && !isDestroyed)
		{
			GameManager.instance.obstaclesDestroyed++;
			isDestroyed = true;
			Update();
		}
	}

	private void UpdateDestroyed ()
	{
		// Changing the active state only when it differs avoids a recursive activation every
		// frame.
		if (defaultState != null && defaultState.active == isDestroyed)
		{
			defaultState.SetActiveRecursively(!isDestroyed);
		}
		if (destroyedState != null && destroyedState.active != isDestroyed)
		{
			destroyedState.SetActiveRecursively(isDestroyed);
		}
	}

	private void UpdateAnimSpeeds ()
	{
		if (isDestroyed && destroyedState != null)
		{
			if(destroyedState.animation != null && destroyedState.animation.playAutomatically && destroyedState.animation.clip != null)
			{
				destroyedState.animation[destroyedState.animation.clip.name].speed = GameManager.timeScale;
			}
		}
		else if (!isDestroyed && defaultState != null)
		{
			if(defaultState.animation != null && defaultState.animation.playAutomatically && defaultState.animation.clip != null)
			{
				defaultState.animation[defaultState.animation.clip.name].speed = GameManager.timeScale;
			}
		}
	}

	private void OnEnable ()
	{
		hitsTaken = 0;
		isDestroyed = false;
		Update();
	}
}
