/*
 * Keeps its object alive across scene loads; Update does nothing.
 */
using UnityEngine;

public class GameCenterParent : MonoBehaviour {
	
	void Start () {
		DontDestroyOnLoad(this);
	}
	
	void Update () {
	
	}
}
