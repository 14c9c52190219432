/*
 * ScriptableObject asset pairing a path string with one InventoryData value.
 */
using UnityEngine;
[System.Serializable]
public class InventoryDataWrapper : ScriptableObject
{
	public string path;
	public InventoryData data;
}
