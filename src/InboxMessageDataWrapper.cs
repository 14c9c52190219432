/*
 * ScriptableObject asset pairing a path string with one InboxMessageData value.
 */
using UnityEngine;
[System.Serializable]
public class InboxMessageDataWrapper : ScriptableObject
{
	public string path;
	public InboxMessageData data;
}
