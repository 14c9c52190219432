/*
 * Holds the UI volume, 1 by default, reached through Singleton.
 */
using UnityEngine;

public class MUISystemOptions : MonoBehaviour
{
	public float uiVolume = 1.0f;

	public static MUISystemOptions instance
	{
		get
		{
			return Singleton<MUISystemOptions>.instance;
		}
	}
}
