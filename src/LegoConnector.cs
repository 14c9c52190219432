/*
 * Draws an editor gizmo at a connection point: a green line one unit forward, a red half-unit line
 * upward, and an icon.
 */
using UnityEngine;

public class LegoConnector : MonoBehaviour {

	void OnDrawGizmos () 
	{
		Gizmos.color = Color.green;
		Gizmos.DrawLine(transform.position, transform.position + transform.forward);
		Gizmos.color = Color.red;
		Gizmos.DrawLine(transform.position, transform.position + (transform.up * 0.5f));
		Gizmos.DrawIcon(transform.position, "spawnpoint.png");
	}
}
