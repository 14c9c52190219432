/*
 * Hallway piece whose length is the distance from entry to exit, measured on first access and
 * cached.
 */
using UnityEngine;

public class LegoHallway : LegoBase
{
	public Transform 	exitPoint;
	private float 		length 		  = -1f;
	public float		Length
	{
		get
		{
			if(length == -1f)
			{
				length = (exitPoint.position - entryPoint.position).magnitude;
			}
			return length;
		}
	}
}
