/*
 * Sets its local rotation from InputManager.zRotEuler every frame.
 */
using UnityEngine;

public class GUIRotator : MonoBehaviour
{
	void Update()
	{
		transform.localRotation = InputManager.zRotEuler;
	}
}
