/*
 * A chase camera that sits at an offset in the player's local axes around the player's tube
 * position and looks at the player. Each frame it blends the standard and turning settings by a
 * weight, adds a fading shake, keeps its rotation within a maximum angle of the player's rotation,
 * and damps toward the target using scaled delta time. Start registers it with GameManager. While
 * cutsceneMode is set or the game is paused, it does nothing.
 */
using UnityEngine;

[System.Serializable]
public class CameraSettings
{
	public Vector3 idealOffset = new Vector3(0.0f, 1.5f, 3.0f);
	public float posDamping = 5.0f;
	public float rotDamping = 10.0f;
	public float maxRotAngleInDegrees = 10.0f;

	/// <summary>
	/// Copies field by field; idealOffset is a Vector3 struct, so it is copied by value.
	/// </summary>
	public void Copy(CameraSettings cs)
	{
		this.idealOffset = cs.idealOffset;
		this.posDamping = cs.posDamping;
		this.rotDamping = cs.rotDamping;
		this.maxRotAngleInDegrees = cs.maxRotAngleInDegrees;
	}
}

public class CameraController : MonoBehaviour
{
	public CameraSettings standardSettings = new CameraSettings();
	public CameraSettings turningSettings = new CameraSettings();

	public float transitionInToTurnDistance = 50.0f;
	public float transitionFromTurnTime = 1.0f;

	/// <summary>
	/// When true, the next Update snaps straight to the target pose instead of damping, then clears
	/// the flag.
	/// </summary>
	internal bool resetImmediately = true;

	internal bool lockPosition = false;
	internal bool lockRotation = false;
	internal bool cutsceneMode = false;

	/// <summary>
	/// Distance to the next turn, set from outside; it drives the blend into the turning settings.
	/// </summary>
	internal float distanceToTurn = -1;

	bool hasTurned = false;
	float turnTimer = 0.0f;

	float shakeTime = 0;
	float shakeTimer = 0;

	CameraSettings settings = new CameraSettings();
	Vector3 startingPosition = Vector3.zero;

	void Start()
	{
		GameManager.cameraController = this;
		startingPosition = transform.position;
	}

	public void Turned()
	{
		hasTurned = true;
		turnTimer = 0;
	}

	public void Reset()
	{
		transform.position = startingPosition;
	}

	public void ShakeRange(float pct, float minShake, float maxShake, float minTime, float maxTime)
	{
		// Maps pct onto both ranges, e.g. pct 0.5 with shake 1..3 and time 0.2..0.6 gives strength
		// 2 for 0.4 seconds.
		float v = (maxShake - minShake) * pct + minShake;
		float t = (maxTime - minTime) * pct + minTime;

		ShakeCamera(v, t);
	}

	public void ShakeCamera(float strength)
	{
		ShakeCamera(strength, 0.25f);
	}

	public void ShakeCamera(float strength, float time)
	{
		// All three axes get the same strength, so the shake moves along the diagonal.
		shakeVector = Vector3.one * strength;

		shakeTime = time;
		shakeTimer = shakeTime;
	}

	Vector3 shakeVector = Vector3.zero;
	Vector3 UpdateCameraShake()
	{
		Vector3 v = Vector3.zero;

		if (shakeTimer > 0)
		{
			// shakeTimer/shakeTime falls from 1 to 0, so the sine makes two full cycles while its
			// amplitude shrinks linearly. E.g. strength 2, time 0.25: at timer 0.21875 the ratio
			// is 0.875, sin(3.5π) is -1, and every axis is -1.75.
			v = shakeTimer * shakeVector * Mathf.Sin(((shakeTimer) / shakeTime) * 2 * Mathf.PI * 2.0f) / (shakeTime);
			shakeTimer -= GameManager.scaledDeltaTime;
		}

		return v;
	}

	public void Update()
	{
		if (cutsceneMode) return;

		if (GameManager.playerController == null) return;

		if (GameManager.instance.IsPaused()) return;

		Transform t = GameManager.playerController.transform;

		settings.Copy(standardSettings);

		float t1 = 1.0f;
		if (hasTurned)
		{
			turnTimer += GameManager.scaledDeltaTime;

			// After a turn the weight eases from 1 back to 0 over transitionFromTurnTime, e.g.
			// with a time of 1, half a second in gives 0.5.
			t1 = Mathf.SmoothStep(0, 1, 1 - Mathf.Clamp01(turnTimer / transitionFromTurnTime));

			if (turnTimer >= transitionFromTurnTime)
			{
				hasTurned = false;
			}
		}
		else if (distanceToTurn != 0)
		{
			// The weight rises as the turn gets closer: with the default 50, a distance of 25
			// gives 0.5, and 50 or more gives 0. Negative distances clamp to 0 and, like exactly
			// 0, give full turning settings.
			t1 = Mathf.SmoothStep(1, 0, distanceToTurn / transitionInToTurnDistance);
		}

		settings.idealOffset = Vector3.Lerp(standardSettings.idealOffset, turningSettings.idealOffset, t1);
		settings.posDamping = Mathf.Lerp(standardSettings.posDamping, turningSettings.posDamping, t1);
		settings.rotDamping = Mathf.Lerp(standardSettings.rotDamping, turningSettings.rotDamping, t1);
		settings.maxRotAngleInDegrees = Mathf.Lerp(standardSettings.maxRotAngleInDegrees, turningSettings.maxRotAngleInDegrees, t1);

		Vector3 desiredPosition = GameManager.playerController.tubePosition;
		desiredPosition += t.right * settings.idealOffset.x;
		desiredPosition += t.up * settings.idealOffset.y;
		desiredPosition += t.forward * settings.idealOffset.z;

		// screen shake
		desiredPosition += UpdateCameraShake();

		Vector3 lookAtPosition = t.position;
		// Looks at the player's actual position while the camera is placed around tubePosition.
		Quaternion desiredRotation = Quaternion.LookRotation(lookAtPosition - transform.position, t.up);
		Quaternion playerRot = GameManager.playerController.worldRotation;

		// Keeps the view within maxRotAngleInDegrees of the player's own rotation.
		if (Quaternion.Angle(playerRot, desiredRotation) > settings.maxRotAngleInDegrees)
		{
			desiredRotation = Quaternion.RotateTowards(playerRot, desiredRotation, settings.maxRotAngleInDegrees);
		}

		if (resetImmediately)
		{
			if (!lockPosition)
				transform.position = desiredPosition;
			if (!lockRotation)
				transform.rotation = desiredRotation;
			resetImmediately = false;
		}
		else
		{
			if (!lockPosition)
				transform.position = Vector3.Lerp(transform.position, desiredPosition, GameManager.scaledDeltaTime * settings.posDamping);

			if (!lockRotation)
				transform.rotation = Quaternion.Slerp(transform.rotation, desiredRotation, GameManager.scaledDeltaTime * settings.rotDamping);
		}
	}
}
