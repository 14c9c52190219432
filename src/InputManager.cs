using UnityEngine;
using System;

public class InputManager : MonoBehaviour 
{
	public static bool canTouch 		= true;
	private Swipe swipe;

	public static float zRotInDegrees 	= 0f;
	public static Quaternion zRotEuler 	= Quaternion.identity;
	public static float zRot			= 0f;
	public static float lastZRot		= 0f;
	private bool hasGyro				= false;
	public bool snapRotation			= false;
	private float minZRot				= 0f;
	private float maxZRot				= 0f;

	private Vector3 smoothedAccelerometer;
	private float correctionAngle;
	private int stableFrames 			= 0;

	public float touchTimeThreshold 		= 0.15f;
	public float touchDistanceThreshold 	= 0.25f;
	public float swipeDistanceThreshold 	= 0.5f;

	private Vector2 startPos 			= Vector2.zero;
	
	private Vector2 lastTouchPosition	= Vector2.zero;

	private float deadZoneDelta = Mathf.PI/18f;

	private bool hasEatenTouch 			= false;

	private Vector3 lastAccelerometer = new Vector3();

	private bool activeTouch 			= false;

	public static event Action<Swipe> GotTouch;
	
	private void Start ()
	{
		GameManager.inputManager 		= this;
	}

	public void Reset()
	{
		swipe 							= Swipe.None;
	}
		
	public void DoUpdate ()
	{
		UpdateTouches();
		UpdateRotation();

		if(Input.GetKeyDown(KeyCode.KeypadPlus) || Input.GetKeyDown(KeyCode.Plus))
		{
			GameManager.instance.AdvanceTuning();
		}
	}

	public void UpdateRotation ()
	{
		// Exponential smoothing: each frame keeps two thirds of the old value and takes one third
		// of the new reading.
		smoothedAccelerometer = (smoothedAccelerometer * 2f + Input.acceleration) * (1f/3f);
		//This is your pure input
		Vector2 tempAcc = new Vector2(smoothedAccelerometer.x, smoothedAccelerometer.y);
		// Near-zero tilt gives an unstable angle, so fall back to a fixed direction; (-1, 0) gives
		// atan2(1, 0) = pi/2, which the offset below brings to 0.
		if(tempAcc.sqrMagnitude < .01f)
		{
			tempAcc = new Vector2(-1f, 0f);
		}
		zRot = Mathf.Atan2(-tempAcc.x, tempAcc.y);
		// Changes under about 5 degrees (0.087 rad) are halved toward the last value to damp
		// jitter.
		if(Mathf.Abs(lastZRot - zRot) < 0.087f)
		{
			zRot = Mathf.Lerp(zRot, lastZRot, 0.5f);
		}
		lastZRot = zRot;
		// Shifts the angle so that holding the device in the fallback direction reads as zero.
		zRot -= Mathf.PI/2f;
		
		if(snapRotation)
		{
			if(zRot < minZRot)
				minZRot = zRot;
			else if(zRot > maxZRot)
				maxZRot = zRot;
			
			float targetRot = 0f;
			float minDelta = 9999f;
			// Candidates run from -2pi up to but not including 2pi in 45 degree steps, so angles
			// just past the wrap still find a nearby snap target.
			for(float rot=-Mathf.PI*2f;rot<Mathf.PI*2f;rot+=Mathf.PI/4f)
			{
				float rotDelta = Mathf.Abs(zRot - rot);
				if(minDelta == 9999f || rotDelta < minDelta)
				{
					minDelta = rotDelta;
					targetRot = rot;
				}
			}
			// Only snaps when within the dead zone of pi/18 (10 degrees) of a 45 degree step;
			// otherwise the raw angle is kept.
			if(minDelta < (deadZoneDelta))
			{
				zRot = targetRot;
			}
		}
		
		zRotInDegrees = zRot * Mathf.Rad2Deg;
		
		zRotEuler = Quaternion.Euler( 0, 0, zRotInDegrees );
	}
	
	void UpdateTouches ()
	{
		// The swipe is cleared every frame, so a direction is reported only on the frames it is
		// detected.
		swipe = Swipe.None;

		bool lastActiveTouch = activeTouch;
		//This bit is gross.
		//We need to use the touch by default, but what if we are already in a swipe and have lifted our finger? We need to be able to do some kind of drags without holding down
		//The problem is, cutting a drag off after a certain amount of time has passed without movement also causes the swipe to cancel if you are holding your phone still after a swip
		if(InputEx.GetTouchPressed (0) && !InputEx.GetTouchHandled (0))
		{
			lastTouchPosition = InputEx.GetTouchPos(0);
			//if we didn't already have an active touch going...
			if(!activeTouch)
			{
				//Then our start position is the same as our finger, but not set yet
				startPos = InputEx.GetTouchPos(0);
				lastTouchPosition = startPos;
				activeTouch = true;
				hasEatenTouch = false;
			}
		}
		else
		{
			activeTouch = false;
		}
		
		// Measured from the touch start, so the swipe direction reflects the whole drag, not just
		// the last frame's movement.
		float curDist = (lastTouchPosition - startPos).magnitude;

		if(lastActiveTouch || activeTouch)
		{
			if(!hasEatenTouch)
			{
				GeneratedPlugin.DebugLog("Got touch with dist: " + curDist.ToString("N3"));
			}
		}
		// Runs on the frame the finger lifts too, because lastActiveTouch is still true then.
		if(lastActiveTouch || activeTouch)
		{
			if(!hasEatenTouch)
			{
				// Drags of 0.1 or less report Swipe.None, which GotTouch still receives as a tap.
				if(curDist > 0.1f)
				{
					float dy = Mathf.Abs(lastTouchPosition.y - startPos.y);
					float dx = Mathf.Abs(lastTouchPosition.x - startPos.x);
					float signy = Mathf.Sign(lastTouchPosition.y - startPos.y); //Negative means down, positive means up
					float signx = Mathf.Sign(lastTouchPosition.x - startPos.x); //Negative means left, positive means right

					// Ties between dx and dy resolve as horizontal; a zero sign counts as Down or
					// Right.
					if(dy > dx)
					{
						if(signy > 0)
						{
							swipe = Swipe.Up;
						}
						else if(signy <= 0)
						{
							swipe = Swipe.Down;
						}
					}
					else
					{
						if(signx < 0)
						{
							swipe = Swipe.Left;
						}
						else if(signx >= 0)
						{
							swipe = Swipe.Right;
						}
					}
				}
				
				// A touch is reported once: as a swipe as soon as it is one, else as a tap when the finger lifts.
				if(swipe != Swipe.None || !activeTouch)
				{
					GeneratedPlugin.DebugLog("Got swipe of: " + swipe);
					// Throws if nothing has subscribed to GotTouch.
					GotTouch(swipe);
					hasEatenTouch = true;
				}
			}
		}
	}
}
