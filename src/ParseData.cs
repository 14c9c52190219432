/*
 * Plain serializable pair of strings, an application id and an API key, with no behavior.
 */
using UnityEngine;
[System.Serializable]
public class ParseData
{
	public string applicationId;
	public string restApiKey;
}
