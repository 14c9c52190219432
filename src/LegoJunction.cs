/*
 * Junction piece that offers up to four optional exits.
 */
using System.Collections.Generic;
using UnityEngine;

public class LegoJunction : LegoBase
{
	public Transform 	turnPoint;
	public Transform 	exitPointUp;
	public Transform 	exitPointDown;
	public Transform 	exitPointLeft;
	public Transform 	exitPointRight;

	/// <summary>
	/// Collects the assigned exits in up, down, left, right order and returns one at random, with
	/// equal odds; with only up and right set, each has a one-in-two chance.
	/// </summary>
	public Transform GetRandomExitPoint ()
	{
		List<Transform> exitPoints = new List<Transform>();
		if(exitPointUp != null)
		{
			exitPoints.Add(exitPointUp);
		}
		if(exitPointDown != null)
		{
			exitPoints.Add(exitPointDown);
		}
		if(exitPointLeft != null)
		{
			exitPoints.Add(exitPointLeft);
		}
		if(exitPointRight != null)
		{
			exitPoints.Add(exitPointRight);
		}

		return exitPoints[UnityEngine.Random.Range(0, exitPoints.Count)];
	}
}
