/*
 * ScriptableObject asset pairing a path string with one LocalizedStringData value.
 */
using UnityEngine;
[System.Serializable]
public class LocalizedStringDataWrapper : ScriptableObject
{
	public string path;
	public LocalizedStringData data;
}
