/*
 * Obstacle built from a sequence of prefab obstacles with gaps between them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LegoMultiObstacleData
{
	public Transform prefab;
	public float distance;
	public float angle;
}
public class LegoMultiObstacle : LegoObstacle
{

	public List<LegoMultiObstacleData> multiObstacleData = new List<LegoMultiObstacleData>();

	/// <summary>
	/// Adds each prefab's obstacle length plus the gap of every entry after the first, and caches
	/// the total; lengths 3 and 4 with a second gap of 2 give 9.
	/// </summary>
	public override float GetLength ()
	{
		if(length == -1f)
		{
			length = 0f;
			for(int i=0;i<multiObstacleData.Count;i++)
			{
				LegoObstacle obstacle = multiObstacleData[i].prefab.GetComponent<LegoObstacle>();
				length += obstacle.GetLength();
				if(i>0)
				{
					length += multiObstacleData[i].distance;
				}
			}
		}
		return length;
	}
}
