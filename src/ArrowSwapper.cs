/*
 * Shows one of two objects according to the static isInRange flag, which every instance shares;
 * activation is changed only when it differs from the flag, and OnEnable applies the flag at once.
 */
using UnityEngine;

public class ArrowSwapper : MonoBehaviour
{
	public Transform inRangeObject;
	public Transform outOfRangeObject;

	public static bool isInRange = false;

	void Update()
	{
		if (inRangeObject.gameObject.active != isInRange)
		{
			inRangeObject.gameObject.SetActiveRecursively(isInRange);
		}
		if (outOfRangeObject.gameObject.active == isInRange)
		{
			outOfRangeObject.gameObject.SetActiveRecursively(!isInRange);
		}
	}

	void OnEnable()
	{
		Update();
	}
}
