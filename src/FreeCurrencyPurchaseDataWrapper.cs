/*
 * Serializable asset holding a path string and an array of free-currency purchase entries.
 */
using System;
using UnityEngine;

[Serializable]
public class FreeCurrencyPurchaseData
{
	public FreeCurrencyPurchaseEntry[] entries;
}

[Serializable]
public class FreeCurrencyPurchaseDataWrapper : ScriptableObject
{
	public string path;
	public FreeCurrencyPurchaseData data;
}
