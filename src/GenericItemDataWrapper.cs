/*
 * ScriptableObject asset pairing a path string with one GenericItemData value.
 */
using UnityEngine;
[System.Serializable]
public class GenericItemDataWrapper : ScriptableObject
{
	public string path;
	public GenericItemData data;
}
