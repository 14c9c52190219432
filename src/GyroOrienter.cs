/*
 * Rotates objects each frame to one of two shared orientations, computed once per frame by
 * whichever instance updates first and kept in static fields for all others. The world rotation
 * follows the player's tube axes, and the ship rotation also uses the player's own up vector, or
 * the input tilt when there is no player.
 */
using UnityEngine;

public class GyroOrienter : MonoBehaviour 
{
	public bool orientToWorld 			= false;

	private static int lastUpdatedFrame	= -1;
	private static Quaternion worldRotation = Quaternion.identity;
	private static Quaternion shipRotation 	= Quaternion.identity;

	private void Update () 
	{
		int frameCount = Time.frameCount;
		if (lastUpdatedFrame != frameCount)
		{
			if (GameManager.playerController == null)
			{
				worldRotation = Quaternion.LookRotation(Vector3.forward, Vector3.up);			
			}
			else
			{
				worldRotation = Quaternion.LookRotation(GameManager.playerController.tubeForward, GameManager.playerController.tubeUp);			
			}

			if (GameManager.playerController == null)
			{
				shipRotation = InputManager.zRotEuler;
			}
			else
			{
				shipRotation = Quaternion.LookRotation(GameManager.playerController.tubeForward, GameManager.playerController.transform.up);
			}

			lastUpdatedFrame = frameCount;
		}

		if (orientToWorld)
		{
			transform.rotation = worldRotation;
		}
		else
		{
			transform.rotation = shipRotation;
		}
	}
}
