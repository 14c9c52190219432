/*
 * Shared base for level pieces: an entry transform and an obstacle-permission flag.
 */
using UnityEngine;

public class LegoBase : MonoBehaviour
{
	public Transform 	entryPoint;
	public bool			allowsObstacles;
}
