/*
 * Drives a ship along a tube of hallways and junctions as a small state machine. Callers only set
 * nextState (directly or through SetState, Reset, Die and Revive), and Update applies it by
 * calling ExitState and then EnterState. In Active, each frame updates powerups, picks the next
 * obstacle, tracks the range to the next junction, then moves, rolls and turns the ship. Touches
 * from InputManager either choose a turn while near a junction or fire a missile. A collision
 * either costs speed and forces the roll to the nearest valid gap angle, or calls Die, which leads
 * to auto-repair (Dying, Revive, Spawning, Active) or to Dead.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayerController : MonoBehaviour
{
	internal Transform deathEffectPrefab;
	/// <summary>
	/// Instance spawned by Die at the death spot; it is destroyed when the ship next enters
	/// Spawning.
	/// </summary>
	private Transform deathEffect;

	internal Transform missilePrefab;

	/// <summary>
	/// Seconds before reaching the junction turn point at which turn range begins; the junction is
	/// left once the ship is more than exitJunctionDistance units past it.
	/// </summary>
	public float enterJunctionTime = 0.2f;
	public float exitJunctionDistance = 10;
	/// <summary>
	/// Seconds, scaled by GameManager.timeScale, before an obstacle's entry point at which it
	/// becomes activeObstacle; it is released exitObstacleDistance units past its exit point.
	/// </summary>
	public float enterObstacleTime = 1;
	public float exitObstacleDistance = 10;

	public float speedMax = 20;
	public float speedMin = 10;
	public float startingSpeed = 15;
	/// <summary>
	/// Subtracted on a near-miss collision. With the default values the ship is at most at speed
	/// 20, and 20 - 15 = 5 is not above speedMin 10, so that path ends in Die.
	/// </summary>
	public float collisionSpeedPenalty = 15;

	public float acceleration = 4;

	/// <summary>
	/// Reset to zero on every state change and advanced by scaled time; GotTouch ignores input
	/// during the first second of Active.
	/// </summary>
	private float stateTimer = 0;

	internal float curSpeed = 15;
	/// <summary>
	/// Ceiling for the speed clamp in UpdateShip, reset to speedMax on each spawn.
	/// </summary>
	private float curSpeedMax = 15;

	public  float shipRotationSpeed = 180;
	/// <summary>
	/// The world rotation eases toward the ideal one (taken from a junction exit), and the ship
	/// roll about local z eases toward its own target; the final rotation is worldRotation *
	/// shipRotation.
	/// </summary>
	internal Quaternion idealWorldRotation = Quaternion.identity;
	internal Quaternion worldRotation = Quaternion.identity;
	private Quaternion shipRotation = Quaternion.identity;
	private Quaternion idealShipRotation = Quaternion.identity;

	private LegoJunction curJunction;
	private LegoObstacle activeObstacle;
	private Swipe activeSwipe;

	public static bool debugAutoPlay = false;

	private bool AutoPlay
	{
		get { return debugAutoPlay || powerupAutoPilot; }
	}

	internal Swipe autoSwipe;

	/// <summary>
	/// inTurnRange is set within enterJunctionTime of the turn point, isTurning once the turn is
	/// taken; both clear after the ship passes exitJunctionDistance.
	/// </summary>
	private bool inTurnRange = false;
	private bool isTurning = false;
	
	internal bool	powerupAutoPilot;
	internal bool	powerupMagnet;
	internal bool	powerupSpeedBoost;
	internal bool	powerupCloakingDevice;

	private bool canFire = false;
	private bool canTurn = false;
	
	private bool isReviving = false;

	/// <summary>
	/// state changes only inside Update; everything else writes nextState and waits for the next
	/// Update.
	/// </summary>
	internal PlayerState state = PlayerState.Invalid;
	private PlayerState nextState = PlayerState.Invalid;

	internal Transform coinCollector;
	internal Transform shipParent;
	internal Transform shipDriftParent;

	/// <summary>
	/// Tube frame and centreline position; the transform sits at tubePosition + tubeOffset.
	/// </summary>
	internal Vector3 tubeForward = Vector3.forward;
	internal Vector3 tubeUp = Vector3.up;
	internal Vector3 tubeRight = Vector3.right;
	internal Vector3 tubePosition = Vector3.zero; 
	/// <summary>
	/// Pose from the end of the previous moving frame, used as the raycast start and restored by
	/// Die.
	/// </summary>
	private Vector3 lastPosition = Vector3.zero;
	private Quaternion lastRotation = Quaternion.identity;

	/// <summary>
	/// Index of the last obstacle taken from the current hallway; -1 means none, and it is reset to
	/// -1 on each turn.
	/// </summary>
	private int obstacleIndex = -1;

	internal List<Powerup> powerups = new List<Powerup>();

	/// <summary>
	/// Filled when turn range begins and by EnterJunction, both adding without a check, so a
	/// direction can appear twice; cleared after each turn.
	/// </summary>
	private List<Swipe> validSwipeDirections = new List<Swipe>();

	internal Vector3 coinCollectorOriginalScale = Vector3.one;

	private List<GameObject> damageables = new List<GameObject>();

	/// <summary>
	/// Live missiles count against the weapon limit; spawners are used in turn through
	/// missileSpawnerIdx.
	/// </summary>
	private List<Projectile> activeMissiles = new List<Projectile>();
	private List<Transform> missileSpawners = new List<Transform>();
	private int missileSpawnerIdx = 0;
	
	/// <summary>
	/// While set, the ship roll follows overrideIdealRot instead of the player's input angle.
	/// </summary>
	private bool isOverridingRot = false;
	private float overrideIdealRot = 0;
	private List<float> requiredAngles = new List<float>();
	
	private Transform autoRepairEffect;
	
	internal PowerupWarpSpeed debugWarpSpeedPowerup;
	
	int defaultLayer = -1;
	
	/// <summary>
	/// Added to tubePosition for the transform; it grows along the ship's forward axis while
	/// isCrashTurning is set.
	/// </summary>
	Vector3 tubeOffset = Vector3.zero;
	bool isCrashTurning = false;
	Quaternion idealCrashRotation = Quaternion.identity;
	Quaternion startCrashRotation = Quaternion.identity;
	Quaternion lastShipRotation = Quaternion.identity;
	
	/// <summary>
	/// Only direct children of ShipParent are searched for missile spawners and ShipDriftParent.
	/// GotTouch indexes missileSpawners, so firing needs at least one spawner.
	/// </summary>
	void Start()
	{
		foreach(Transform child in transform)
		{
			if ( child.name == "ShipParent" )
			{
				shipParent = child;
				foreach(Transform childchild in shipParent )
				{
					if ( childchild.name.StartsWith("MissileSpawner") )
					{
						missileSpawners.Add(childchild);
					}
					
					if ( childchild.name == "ShipDriftParent" )
					{
						shipDriftParent = childchild;
					}
				}
			}
			
			if ( TagComponent.IsCollector( child.gameObject ) )
			{
				coinCollector = child;
				coinCollectorOriginalScale = coinCollector.localScale;
			}
		}
		DamageableComponent[] allChildren = this.GetComponentsInChildren<DamageableComponent>();
		foreach( DamageableComponent damageComp in allChildren )
		{
			damageables.Add( damageComp.gameObject );
		}
	}
	
	/// <summary>
	/// The touch handler is attached only while the component is enabled.
	/// </summary>
	void OnEnable()
	{
		InputManager.GotTouch += GotTouch;		
	}
	
	void OnDisable()
	{
		InputManager.GotTouch -= GotTouch;		
	}
	
	private void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawLine( this.transform.position, this.transform.position + this.transform.forward * 5.0f );
		Gizmos.color = Color.blue;
		Gizmos.DrawLine( this.transform.position, this.transform.position + this.transform.right * 5.0f );
		Gizmos.color = Color.red;
		Gizmos.DrawLine( this.transform.position, this.transform.position + this.transform.up * 2.5f );
		Gizmos.DrawIcon( this.transform.position, "spawnpoint.png" );
	}
	
	/// <summary>
	/// Frees one slot of the missile limit; a projectile not in the list is ignored.
	/// </summary>
	public void DeactivateMissile( Projectile p )
	{
		if ( activeMissiles.Contains(p) )
		{
			activeMissiles.Remove( p );
		}
	}

	/// <summary>
	/// Ignores touches while paused, outside Active, in the first second of Active, and mid-turn.
	/// Inside turn range a touch only records a valid swipe as the turn choice and never fires;
	/// outside it, any touch tries to fire a missile.
	/// </summary>
	private void GotTouch(Swipe s)
	{
		if ( GameManager.instance.IsPaused() )
			return;
		if ((this.state != PlayerState.Active) || (stateTimer < 1.0f))
			return;
		if ( this.isTurning == true )
			return;
		
		if ( this.inTurnRange == true )
		{
			if ( validSwipeDirections.Contains( s ) ) 
			{
				this.activeSwipe = s;
			}	
			return;
		}
		
		// Tutorial values; outside the tutorial GameManager supplies them.
		int maxMissiles = 1;
		float missileFireRate = 1.2f;
		if (!GameManager.IsTutorial())
		{
			GameManager.instance.GetWeaponSystemsValues(out maxMissiles, out missileFireRate);
		}
		// canFire stays false in the tutorial until ActivateControl(Shoot).
		if ( this.canFire == false
			|| this.activeMissiles.Count >= maxMissiles 
			|| GameManager.instance.IsPaused() 
			|| this.state == PlayerState.Dying 
			|| this.state == PlayerState.Dead )
			return;
		GameManager.instance.shotsFired += 1;
		// Round robin over spawners: with two it fires from 0, 1, 0, 1 and so on.
		Transform spawner = this.missileSpawners[missileSpawnerIdx];
		Transform newProjectile = Pool.Instantiate( missilePrefab, spawner.position, Quaternion.identity );
		newProjectile.rotation = Quaternion.LookRotation( this.tubeForward, this.tubeUp);
		Projectile pj = newProjectile.GetComponent<Projectile>();
		pj.Fire( this.tubeForward, this.tubeUp, missileFireRate );
		this.activeMissiles.Add(pj);
		this.missileSpawnerIdx += 1;
		if ( this.missileSpawnerIdx >= this.missileSpawners.Count )
		{
			this.missileSpawnerIdx = 0;
		}
	}
	
	/// <summary>
	/// Collects the candidate gap angles: usedAngle plus usedAngle ± each secondary angle, the plus
	/// side brought down by 360 when above 360. Each candidate is tried at offsets of -360, -180,
	/// 0, +180 and +360, and the one closest to the current angle wins. The current angle is
	/// overrideIdealRot while overriding, else the input roll. Example: usedAngle 90 and current
	/// 280 give tries -270, -90, 90, 270 and 450, so the result is 270 with delta 10.
	/// activeObstacle must be non-null.
	/// </summary>
	void GetNearestIdealAngleAndDelta( out float nearestIdealAngle, out float nearestDelta )
	{
		requiredAngles.Clear();
		float currentAngle = (isOverridingRot) ? overrideIdealRot : InputManager.zRotInDegrees;
		
		requiredAngles.Add( activeObstacle.usedAngle );
		for ( int i = 0; i < activeObstacle.secondaryValidAngles.Count; ++i )
		{
	 		float angle = activeObstacle.usedAngle + activeObstacle.secondaryValidAngles[i];
	 		if ( angle > 360 )
	 			angle -= 360;
	 		requiredAngles.Add( angle );
	 		requiredAngles.Add( activeObstacle.usedAngle - activeObstacle.secondaryValidAngles[i] );
		}
		nearestIdealAngle = 9999;
		nearestDelta = 0.0f;
		for (int i = 0; i < requiredAngles.Count; ++i )
		{
			float baseAngle = requiredAngles[i];
			for( float angle = baseAngle - 360.0f; angle <= baseAngle + 360.0f; angle += 180.0f )
			{
				float delta = Mathf.Abs( currentAngle - angle );
				if ( (nearestIdealAngle == 9999) || (delta < nearestDelta) )
				{
					nearestIdealAngle = angle;
					nearestDelta = delta;
				}
			}
		}
	}
	
	void OnCollisionEnter( Collision c )
	{
		OnCollisionEnter( c, false );
	}
	
	/// <summary>
	/// Safety-catch entry with no Collision; it is used when the ship has drifted off the tube.
	/// </summary>
	void OnCollisionEnter( bool safetyCatch )
	{
		OnCollisionEnter( null, safetyCatch );
	}
	
	void OnCollisionEnter( Collision c, bool safetyCatch )
	{
		// if we're DONE or going away : don't respond to collisions
		if( ( this.state != PlayerState.Active ) || ( this.nextState != PlayerState.Active ) )
			return;
		// In the tutorial any collision or safety catch is fatal.
		if( GameManager.IsTutorial() )
		{
			Die("collision during tutorial");
			return;
		}
		// Only untagged objects count as walls; tagged contacts are ignored.
		if ( ( safetyCatch == true ) || ( TagComponent.IsUntagged( c.gameObject ) == true ) )
		{
			LegoObstacle obstacle = null;
			if ( safetyCatch == false )
			{
				for( Transform t = c.transform; t != null; t = t.parent )
				{
					obstacle = t.GetComponent<LegoObstacle>();
					if( obstacle != null )
						break;
				}
			}
			// A safety catch, or a hit while crash turning, is fatal. Otherwise the hit is judged
			// only when the ship is not already overriding its roll and an obstacle is active; in
			// any other case nothing happens.
			if ( ( this.isCrashTurning == false ) && ( safetyCatch == false ) )
			{
				if ( ( this.isOverridingRot == false ) && ( this.isCrashTurning == false ) && ( activeObstacle != null ) )
				{
					float nearestIdealAngle = 9999;
					float nearestDelta = 0.0f;
					GetNearestIdealAngleAndDelta( out nearestIdealAngle, out nearestDelta );
					
					// Survivable only if the roll was within the obstacle's allowed angle plus
					// 0.01: with a limit of 20, a delta of 15 costs speed and a delta of 25 kills.
					if ((nearestDelta != 9999) && (nearestDelta <= (activeObstacle.maxNonFatalCollisionDeltaAngle + 0.01f)))
					{
						this.curSpeed -= this.collisionSpeedPenalty;
						if (this.curSpeed > this.speedMin)
						{
							// From here UpdateTurning rolls the ship to the chosen gap angle, and
							// later searches measure from that angle.
							this.isOverridingRot = true;
							GameManager.instance.SetSpeed(this.curSpeed);
							this.overrideIdealRot = nearestIdealAngle;
						}
						else
						{
							Die("autocorrect/damage penalty making you too slow... you got caught by the explosion.");
						}
					}
					else
					{
						Die("collision with obstacle, not close enough for autocorrect/damage penalty.");
					}
				}
			}
			else
			{
				Die("manually turning into a wall.");
			}
		}	
	}

	/// <summary>
	/// Exits at once when the ship is already dying or dead, or a transition to either is pending,
	/// so several hits before the next Update cause one death. The ship is put back at last frame's
	/// pose and all powerups are cleaned up before either outcome.
	/// </summary>
	void Die( string reason )
	{
		if ( state == PlayerState.Dying || state == PlayerState.Dead || nextState == PlayerState.Dead || nextState == PlayerState.Dying )
			return;
		GeneratedPlugin.DebugLog( "Died due to " + reason + " => " + Time.frameCount );
		transform.position = this.lastPosition;
		transform.rotation = this.lastRotation;
		
		for( int i = 0; i < this.powerups.Count; ++i )
		{
			this.powerups[i].Cleanup(false);
		}
		this.powerups.Clear();
		
		if ( GameManager.instance != null )
		{
			if(this.deathEffectPrefab != null)
				this.deathEffect = Pool.Instantiate(deathEffectPrefab, transform.position, transform.rotation);
			// Hides the ship model; Revive and Spawning show it again.
			this.shipParent.gameObject.SetActiveRecursively(false);

			if(GameManager.instance.CanAutoRepair())
			{
				if(GameManager.instance.shipItem.powerup_scDeathEffectPrefab != null)
				{
					Transform deathEffect = AssetManager.instance.GetAsset<Transform>(GameManager.instance.shipItem.powerup_scDeathEffectPrefab.name);
					if(deathEffect != null)
					{
						this.autoRepairEffect = Pool.Instantiate( deathEffect, shipDriftParent.position, shipDriftParent.rotation );
						this.autoRepairEffect.parent = shipDriftParent;
					}				
				}
				GameManager.instance.AutoRepair();
				GUIHudScreen.instance.ActivateSecondChance();
				// Update does nothing in Dying; the ship waits there until Revive is called.
				nextState = PlayerState.Dying; // <- custom 'dead as far as gameplay cares' state transition
			}
			else
			{
				// Setting state and nextState together means Update runs no ExitState or
				// EnterState for Dead; the powerup cleanup above stands in for the Active exit.
				GameManager.instance.Dead();
				nextState = PlayerState.Dead;
				state = PlayerState.Dead;
			}
		}
	}
	
	public void Revive()
	{
		if ( state == PlayerState.Dying )
		{
			this.isReviving = true;
			
			// NOTE: We want reviving to place the player mostly back where they died, but with some leeway.  
			// We want them close enough that they get the effect, but far enough that they have time to recover 
			// and respond, and shouldn't be darting immediately between junctions.
			// The way we deal with this, based on what fields are available/reasonable, is to check the distance
			// between the death position and the beginning of the current hallway.  We then move the player 
			// forward to be the lesser of [1]200 units or [2]the distance to the hallway start point.

			Vector3 advanceDirection = LevelGenerator.instance.GetCurHallwayStartPoint().position - this.tubePosition;
			// distance from death to hallway crossing
			float hallwayDist = advanceDirection.magnitude;
			// default advancement
			float advanceDistance = 200;
			// Example: a hallway start 80 units away gives an advance of 80, and one 500 away
			// gives 200. At distance zero the normalized direction is zero, so the ship stays put.
			if(hallwayDist < advanceDistance)	// unless the hallway crossing is closer, use it instead
				advanceDistance = hallwayDist;
			// move the player
			this.tubePosition += advanceDirection.normalized * advanceDistance;
			
			// reconstitute the player
			transform.position = tubePosition;
			this.shipParent.gameObject.SetActiveRecursively(true);
			
			if(GameManager.instance.shipItem.powerup_scRespawnEffectPrefab != null)
			{
				Transform rezEffect = AssetManager.instance.GetAsset<Transform>(GameManager.instance.shipItem.powerup_scRespawnEffectPrefab.name);
				if(rezEffect != null)
				{
					// Kept in autoRepairEffect, which Menu and a non-revive Spawning destroy.
					this.autoRepairEffect = Pool.Instantiate( rezEffect, transform.position, transform.rotation );
				}
			}

			// Spawning sees isReviving, adds the revive autopilot and then moves on to Active.
			nextState = PlayerState.Spawning;
		}
	}

	/// <summary>
	/// Tutorial unlocks. Enabling swipes also drops any pending swipe.
	/// </summary>
	public void ActivateControl(TutorialEvent ct)
	{
		switch (ct)
		{
		case TutorialEvent.Shoot:
			this.canFire = true;
			break;
		case TutorialEvent.Swipe:
			this.canTurn = true;
			this.activeSwipe = Swipe.None;
			break;
		}
	}

	/// <summary>
	/// Runs once per transition, after state holds the new value.
	/// </summary>
	void EnterState()
	{
		switch (this.state)
		{
		case PlayerState.Invalid:
			break;
		case PlayerState.Menu:
			base.gameObject.SetActiveRecursively(true);
			if(this.autoRepairEffect != null)
			{
				Pool.Destroy(autoRepairEffect.gameObject);
				autoRepairEffect = null;
			}
			break;
		case PlayerState.Dying:
			break;
		case PlayerState.Spawning:
			// A fresh spawn resets the pose and tube frame to the level start. A revive keeps the
			// position set by Revive. Both paths reset speed, input, turn flags, powerup flags and
			// damageables.
			base.gameObject.SetActiveRecursively(true);
			if(this.deathEffect)
			{
				Pool.Destroy(deathEffect.gameObject);
				deathEffect = null;
			}
			
			if(!this.isReviving)
			{
				if(autoRepairEffect != null)
				{
					Pool.Destroy(autoRepairEffect.gameObject);
					autoRepairEffect = null;
				}
				transform.position = LevelGenerator.instance.startPoint;
				transform.rotation = Quaternion.identity;
				lastPosition = LevelGenerator.instance.startPoint;
				this.shipRotation = Quaternion.identity;
				this.lastShipRotation = Quaternion.identity;
				this.worldRotation = Quaternion.identity;
				this.idealWorldRotation = Quaternion.identity;
				tubePosition = LevelGenerator.instance.startPoint;
				tubeForward = Vector3.forward;
				tubeUp = Vector3.up;
				tubeRight = Vector3.right;
				activeObstacle = null;
				obstacleIndex = -1;
			}
			
			GameManager.cameraController.lockPosition = false;
			GameManager.cameraController.lockRotation = false;
			tubeOffset = Vector3.zero;
			isCrashTurning = false;
			
			inTurnRange = false;
			ArrowSwapper.isInRange = false;
			InputManager.canTouch = true;
			isTurning = false;
			activeSwipe = Swipe.None;
			isOverridingRot = false;
			curSpeedMax = speedMax;
			curSpeed = startingSpeed;
			this.coinCollector.localScale = this.coinCollectorOriginalScale;
			foreach ( GameObject go in damageables )
			{
				go.SetActiveRecursively(true);
			}
			// In the editor only, the input roll is zeroed so the new run starts level.
			if (Application.isEditor)
			{
				InputManager.zRotInDegrees = 0;
				InputManager.zRot = 0;
				InputManager.lastZRot = 0;
			}
			GameManager.playerController.shipParent.gameObject.SetActiveRecursively(true);
			
			powerupSpeedBoost = false;
			powerupAutoPilot = false;
			powerupMagnet = false;
			powerupCloakingDevice = false;
			this.collider.enabled = true;
			

			powerups.Clear();
			
			GUIHudScreen.instance.DeactivateTutorial();
			base.gameObject.SetActiveRecursively(true);
			
			// The Active set here takes effect on the next Update, since this transition has
			// already run.
			if (isReviving)
			{
				this.AddPowerup(new PowerupReviveAutoPilot());
				this.nextState = PlayerState.Active;
				this.isReviving = false;
			}
			break;
		// In the tutorial, firing and turning stay off until ActivateControl enables them.
		case PlayerState.Active:
			bool tutorial = GameManager.IsTutorial();
			this.canFire = !tutorial;
			this.canTurn = !tutorial;
			if ( LevelGenerator.instance != null )
			{
				this.curJunction = LevelGenerator.instance.GetJunctionEntryPoint();
			}
			if((shipDriftParent != null) && (shipDriftParent.animation != null) && (shipDriftParent.animation["ShipDrift"] != null))
			{
				shipDriftParent.animation["ShipDrift"].speed = 1.0f;
				shipDriftParent.animation.Play("ShipDrift");
			}
			break;
		}	
	}
	
	/// <summary>
	/// Only leaving Active needs cleanup: it ends the powerups and stops the drift animation.
	/// </summary>
	void ExitState()
	{
		switch (this.state)
		{
		case PlayerState.Active:
			for( int i = 0; i < this.powerups.Count; ++i )
			{
				this.powerups[i].Cleanup(false);
			}
			powerups.Clear();
			if((shipDriftParent != null) && (shipDriftParent.animation != null) && (shipDriftParent.animation["ShipDrift"] != null))
			{
				shipDriftParent.animation.Stop();
			}
			break;
		}
	}
	
	public bool IsActive()
	{
		return ( state == PlayerState.Active );
	}
	
	/// <summary>
	/// Takes effect on the next unpaused Update.
	/// </summary>
	public void Reset()
	{
		this.nextState = PlayerState.Spawning;
	}

	public void TogglePaused(bool paused)
	{
		PauseParticles(transform,paused);
	}

	void PauseParticles(Transform parent,bool pause)
	{
		foreach (Transform child in parent)
		{
			PauseParticles(child,pause);
		}
	}

	/// <summary>
	/// While paused it returns before applying transitions, so scheduled states wait. Otherwise it
	/// applies any pending state, then runs the per-state work.
	/// </summary>
	public void Update()
	{	
		if ( GameManager.instance.IsPaused() )
			return;
		
		if (state != nextState)
		{
			ExitState();
			state = nextState;
			stateTimer = 0;
			EnterState();
		}

		stateTimer += GameManager.scaledDeltaTime;

		switch (state)
		{
		case PlayerState.Dying:
            break;

		case PlayerState.Spawning:
			break;

		case PlayerState.Active:
			shipDriftParent.animation["ShipDrift"].speed = GameManager.timeScale;
			Util.DoReplacements(GUIHudScreen.instance.angleFlavor.transform, "angle", Mathf.RoundToInt(InputManager.zRotInDegrees).ToString() );
			UpdatePowerups();
			
			// Obstacle tracking runs before the junction checks and the move in UpdateShip.
			CheckObstacles();
			
			if ( isCrashTurning == false )
			{
				if (curJunction != null)
				{
					float distToJunction = Vector3.Distance( tubePosition, curJunction.turnPoint.position);
					// Uses unscaled curSpeed: at 20 units/s with enterJunctionTime 0.2, turn range
					// begins 4 units before the turn point.
					float secondsToJunction = (distToJunction / this.curSpeed);
					
					// Entering range blocks general touches via InputManager.canTouch and enables
					// one swipe per existing junction exit.
					if ((inTurnRange == false) && (secondsToJunction < this.enterJunctionTime) )
					{
						ArrowSwapper.isInRange = true;
						InputManager.canTouch = false;
						inTurnRange = true;
						isTurning = false;
						LegoJunction junc = curJunction.GetComponent<LegoJunction>();
						if ( junc != null )
						{
							if(junc.exitPointLeft != null)
								this.ToggleSwipeDirection(Swipe.Left, true);
							if(junc.exitPointRight != null)
								this.ToggleSwipeDirection(Swipe.Right, true);
							if(junc.exitPointUp != null)
								this.ToggleSwipeDirection(Swipe.Up, true);
							if(junc.exitPointDown != null)
								this.ToggleSwipeDirection(Swipe.Down, true);
						}
	
					}
					else if ((inTurnRange == true) && (isTurning == true) && (distToJunction > exitJunctionDistance))
					{
						if (LevelGenerator.instance != null)
						{
							LevelGenerator.instance.AdvanceLevel(activeSwipe);
							curJunction = LevelGenerator.instance.GetJunctionEntryPoint();
						}
						isTurning = false;
						inTurnRange = false;
						ArrowSwapper.isInRange = false;
						InputManager.canTouch = true;
						activeSwipe = Swipe.None;
	
					}
					GameManager.cameraController.distanceToTurn = distToJunction;
				}
			}
			
			// A ship more than 15 units off the centreline (tubeOffset included) goes through the
			// safety-catch path, which ends in Die.
			if ((transform.position - tubePosition).magnitude > 15)
            {
                OnCollisionEnter(true);
            }

			UpdateShip();
			break;
		}
	}
	
	public string GetDistanceToTurn()
	{
		if(curJunction == null)
			return string.Empty;
		// "N0" formats a whole number with group separators in the current culture.
		return (this.curJunction.turnPoint.position - transform.position).magnitude.ToString("N0");
	}

	/// <summary>
	/// Releases the active obstacle once the ship is exitObstacleDistance past its exit point, then
	/// looks at the next index. Non-collidable obstacles are skipped at one per frame. In AutoPlay,
	/// a newly active obstacle is shot at and the roll is forced to its nearest gap.
	/// </summary>
	void CheckObstacles()
	{
		if ( this.isTurning == true )
			return;
		
		// Captured before release so autopilot can keep measuring from its previous target angle.
		bool fromSameDir = this.isOverridingRot;

		if(activeObstacle != null)
		{
			Vector3 diff = activeObstacle.exitPoint.position - tubePosition;
			float distToExit = diff.magnitude;
			float dotProd = Vector3.Dot(diff, tubeForward);
			// A dot product at or below zero means the exit point is level with or behind the ship
			// along the tube.
			if ( dotProd <= 0 && distToExit >= exitObstacleDistance)
			{
				activeObstacle = null;
				// Under AutoPlay the override stays, so the roll holds until the next target.
				if ( this.AutoPlay == false )
					this.isOverridingRot = false;
			}
		}

		// in case we couldn't set ourselves free.... we're not overriding anymore we have no obstacle
		if ( (activeObstacle == null) && (isOverridingRot == true) )
		{
			isOverridingRot = false;
		}	
		
		// gotta find a new one!
		if ( activeObstacle == null )
		{
			LegoObstacle	obstacle	= LevelGenerator.instance.GetObstacleAtIndex(obstacleIndex + 1);
			if(obstacle != null)
			{
				if ( obstacle.isCollidable == false )
				{
					obstacleIndex += 1;
					return;
				}
				
				Vector3 diff = obstacle.entryPoint.position - tubePosition;
				float distToEntry = diff.magnitude;
				float secondsToEntry = (distToEntry / this.curSpeed) * GameManager.timeScale;
				// Example: 15 units at speed 15 and timeScale 1 gives 1 second, which meets the
				// default enterObstacleTime. An entry point already passed also activates the
				// obstacle.
				if(secondsToEntry <= enterObstacleTime || Vector3.Dot(diff, tubeForward) <= 0)
				{
					activeObstacle = obstacle;
					obstacleIndex += 1;

					if (AutoPlay && this.powerupCloakingDevice == false)
					{
						int destroyablesHit = 0;
						foreach( Transform child in obstacle.transform )
						{
							CollectiblePowerup cp = child.GetComponent<CollectiblePowerup>();
							if ( ( cp != null ) && ( cp.powerup == PowerupTypes.DestroyObstacle ) && ( cp.IsTargeted() == false ) )
							{
								destroyablesHit += 1;
								// Fires through GotTouch, so its guards and missile limit still
								// apply.
								this.GotTouch(Swipe.None);
							}
						}
						// Unavoidable obstacles leave the roll unchanged.
						if( this.activeObstacle.canBeAvoided == false )
							return;
							
						float nearestIdealAngle = 9999;
						float nearestDelta = 0.0f;
						if( fromSameDir == true )
						{
							// Setting the override first makes the search measure from
							// overrideIdealRot rather than input.
							this.isOverridingRot = true;
						}
						GetNearestIdealAngleAndDelta( out nearestIdealAngle, out nearestDelta );
						
						if ( nearestIdealAngle != 9999 )
						{
							// Rewinds the roll by the last frame's step, then targets the chosen
							// gap angle.
							this.shipRotation = this.lastShipRotation;
							this.isOverridingRot = true;
							this.overrideIdealRot = nearestIdealAngle;
						}
						else
						{ 	
							this.isOverridingRot = false;
						}
					}
				}
			}
		}
	}

	public void ToggleCollision(bool on)
	{
		this.collider.enabled = on;
	}
	
	/// <summary>
	/// Returns early without a junction, so powerups then do not tick. Autopilot and cloaking may
	/// not end while awaiting a turn, within 50 units of the junction entry, during an active
	/// obstacle, or within 100 units of the next collidable one. Timers use unscaled deltaTime.
	/// </summary>
	void UpdatePowerups()
	{
		bool canDeactivate = true;
		if( curJunction == null )
			return;

		float distToEntry = (curJunction.entryPoint.position - transform.position).magnitude;
		float distToObst = -1.0f;
		LegoObstacle	obstacle	= LevelGenerator.instance.GetObstacleAtIndex(obstacleIndex + 1);
		if ( (obstacle != null) && (obstacle.isCollidable == true) )
		{
			distToObst = (obstacle.entryPoint.position - tubePosition).magnitude;
		}
		if (((inTurnRange == true) && (isTurning == false)) ||
			(distToEntry < 50) ||
			(activeObstacle != null) ||
			((distToObst != -1) && (distToObst < 100.0f)))
		{
			canDeactivate = false;
		}

		
		for( int i = 0; i < this.powerups.Count; ++ i )
		{
			if(this.powerups[i].type == PowerupTypes.AutoPilot ||
				this.powerups[i].type == PowerupTypes.CloakingDevice)
				this.powerups[i].canDeactivate = canDeactivate;
			this.powerups[i].OnUpdate(GameManager.deltaTime);	
		}
		
		if ( GUIDebugScreen.instance != null )
		{
			GUIDebugScreen.instance.UpdatePowerups( this.powerups );
		}
	}
	
	/// <summary>
	/// The pickup is logged even when it only refreshes one. A non-stackable type that is already
	/// active has its timer reset, and the new instance is dropped. One that is deactivating is
	/// removed and replaced by the new instance.
	/// </summary>
	public void AddPowerup(Powerup newPowerup)
	{
		// record that we found the powerup
		if(newPowerup.countsTowardPowerupStat)
		{
			GameManager.instance.LogPowerup(newPowerup.type);
		}
		
		if ( Powerup.IsStackable(newPowerup.type) == false )
		{
			for ( int i = 0; i < this.powerups.Count; ++i )
			{
				if (this.powerups[i].type == newPowerup.type)
				{
					if (this.powerups[i].state == PowerupState.Active)
					{
						this.powerups[i].timer = this.powerups[i].duration;
						return;
					}
					else if (this.powerups[i].state == PowerupState.Deactivating)
					{
						this.powerups.RemoveAt(i);
						break;
					}
				}
			}	
		}

		newPowerup.Activate();
		powerups.Add(newPowerup);
	}

	/// <summary>
	/// Skips all motion when scaled time is zero, so a pose is kept across frozen frames.
	/// </summary>
	public void UpdateShip()
	{
		switch (state)
		{
		case PlayerState.Active:

			if ( GameManager.scaledDeltaTime != 0 )
			{
				Vector3 lastTubePosition = tubePosition;

				// Example: speed 15, acceleration 4 and dt 0.5 give 17, capped at curSpeedMax and
				// raised to at least speedMin.
				curSpeed = Mathf.Clamp(curSpeed + acceleration*GameManager.scaledDeltaTime, speedMin, curSpeedMax);
				tubePosition += tubeForward*curSpeed*GameManager.scaledDeltaTime;
				
				if (GameManager.instance != null)
				{
					GameManager.instance.SetSpeed(curSpeed);
					GameManager.instance.AddDistance((tubePosition - lastTubePosition).magnitude);
				}
				
				UpdateTurning();

				// At 180 deg/s a 90 degree junction turn eases in over 0.5 s.
				worldRotation = Quaternion.RotateTowards(worldRotation, idealWorldRotation, GameManager.scaledDeltaTime*shipRotationSpeed);
				transform.rotation = worldRotation*shipRotation;

				if(isCrashTurning)
				{
					tubeOffset += transform.forward*GameManager.scaledDeltaTime*100;
				}
				transform.position = tubePosition + tubeOffset;
				
				// make sure we didn't just cross any walls
				// get the movement vector
				Vector3 movementVector = transform.position - lastPosition;
				// build a reversed inclusion mask for a raycast (doesn't work ... ?)
				if(defaultLayer == -1)
					defaultLayer = ~LayerMask.NameToLayer("Default");
				// cast from old position to new position according to current mask
				RaycastHit[] hits = Physics.RaycastAll(lastPosition, movementVector.normalized, movementVector.magnitude, defaultLayer);
				if(hits != null)
				{
					for(int i = 0; i < hits.Length; i++)
					{
						if(TagComponent.IsUntagged(hits[i].collider.gameObject))
						{
							Transform t = hits[i].collider.transform;
							bool die = true;
							while(t != null)
							{
								LegoObstacle obs = t.GetComponent<LegoObstacle>();
								if(obs != null)
								{
									if(powerupCloakingDevice || powerupAutoPilot)
									{
										die = false;
									}
									break;
								}
								t = t.parent;
							}
							if(die)
							{
								Die("raycast safety check caught us passing through a wall!");
								break;
							}
						}
					}
				}
				
				// Updated only after the check, so Die restores the pose from before the crossing.
				lastPosition = transform.position;
				lastRotation = transform.rotation;
			}
			break;
		}
	}
	
	/// <summary>
	/// The turn happens once the ship reaches or passes the turn point with a valid swipe, or under
	/// AutoPlay. tubePosition snaps to the turn point, and the exit transform chosen by the swipe
	/// becomes the new tube frame. The ship roll is then eased toward either the override angle or
	/// the input angle.
	/// </summary>
	void UpdateTurning()
	{
		if ((isTurning == false) && (inTurnRange == true) && curJunction != null)
		{
			if (activeSwipe != Swipe.None || AutoPlay)
			{
				Vector3 turnPoint = curJunction.turnPoint.position;
				// only allow the turn if we have the option available
				if ((AutoPlay || this.validSwipeDirections.Contains( activeSwipe )) && Vector3.Dot((turnPoint - tubePosition), tubeForward) <= 0)
				{
					tubePosition = turnPoint;
					isTurning = true;
					ArrowSwapper.isInRange = false;
					
					// Obstacle indices restart for the new hallway filled by PopulateObstacles.
					obstacleIndex = -1;
					
					GameManager.cameraController.Turned();
					
					if ( activeSwipe == Swipe.None && AutoPlay )
					{
						// AutoPlay with no swipe picks a valid direction at random; duplicates in
						// the list make that direction more likely.
						int i = UnityEngine.Random.Range(0, validSwipeDirections.Count);
						this.activeSwipe = this.validSwipeDirections[i];
					}
					LevelGenerator.instance.PopulateObstacles(activeSwipe);
					
					Transform newExit = null;
					switch (activeSwipe)
					{
					case Swipe.Left:
						newExit = curJunction.exitPointLeft;
						break;
					case Swipe.Right:
						newExit = curJunction.exitPointRight;
						break;
					case Swipe.Up:
						newExit = curJunction.exitPointUp;
						break;
					case Swipe.Down:
						newExit = curJunction.exitPointDown;
						break;
					}
					if (newExit != null)
					{
						SoundManager.PlayOneShot(GlobalSounds.instance.shipWhooshBy[UnityEngine.Random.Range(0, GlobalSounds.instance.shipWhooshBy.Length)], transform.position, 1.0f, UnityEngine.Random.Range(0.85f, 1.25f));

						idealWorldRotation = newExit.rotation;
						
						tubeForward = newExit.forward;
						tubeUp = newExit.up;
						tubeRight = newExit.right;
					}
					else
					{
						Die("for unknown reason... attempting to turn via null junction exit??");
					}
					this.validSwipeDirections.Clear();
				}
			}
		}
		
		// Kept so CheckObstacles can rewind one roll step.
		this.lastShipRotation = shipRotation;
		if(isCrashTurning)
		{
			shipRotation = Quaternion.RotateTowards(startCrashRotation, idealCrashRotation, GameManager.scaledDeltaTime*1000);
		} else {
			if ( this.isOverridingRot == true )
			{
				idealShipRotation = Quaternion.Euler( 0, 0, this.overrideIdealRot );
			}
			else
			{
				idealShipRotation = InputManager.zRotEuler;
			}
			shipRotation = Quaternion.RotateTowards(shipRotation, idealShipRotation, GameManager.scaledDeltaTime*shipRotationSpeed);		
		}
	}

	/// <summary>
	/// Runs Update at once, so unless paused the transition and a frame of per-state work happen
	/// now.
	/// </summary>
	public void SetState(PlayerState s)
	{
		this.nextState = s;
		Update();
	}
	
	private void ToggleSwipeDirection(Swipe s, bool turnOn)
	{
		if(turnOn)
		{
			this.validSwipeDirections.Add( s );
		}
		else
		{
			this.validSwipeDirections.Remove( s );
		}
	}

	/// <summary>
	/// Adds the junction's exits as valid swipes, but only in Active.
	/// </summary>
	public void EnterJunction( LegoJunction junction )
	{
		if(this.state == PlayerState.Active && junction != null)
		{
			if(junction.exitPointDown != null)
				this.ToggleSwipeDirection(Swipe.Down, true);
			if(junction.exitPointUp != null)
				this.ToggleSwipeDirection(Swipe.Up, true);
			if(junction.exitPointLeft != null)
				this.ToggleSwipeDirection(Swipe.Left, true);
			if(junction.exitPointRight != null)
				this.ToggleSwipeDirection(Swipe.Right, true);
		
		}
	}
}
