/*
 * Stores its local pose on Awake, deactivates its whole hierarchy when it collides with an
 * untagged object, and restores the pose on disable so it starts from the same spot when
 * reactivated.
 */
using UnityEngine;

public class DamageableComponent : MonoBehaviour
{
	Vector3 originalPosition = Vector3.zero;
	Quaternion originalRotation = Quaternion.identity;

	void Awake()
	{
		originalPosition = transform.localPosition;
		originalRotation = transform.localRotation;
	}

	void OnCollisionEnter(Collision c)
	{
		if (TagComponent.IsUntagged(c.gameObject))
		{
			gameObject.SetActiveRecursively(false);
		}
	}

	void OnDisable()
	{
		transform.localPosition = originalPosition;
		transform.localRotation = originalRotation;
	}
}
