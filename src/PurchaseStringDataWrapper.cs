/*
 * ScriptableObject asset pairing a path string with one PurchaseStringData value.
 */
using UnityEngine;
[System.Serializable]
public class PurchaseStringDataWrapper : ScriptableObject
{
	public string path;
	public PurchaseStringData data;
}
