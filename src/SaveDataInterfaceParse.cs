using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The save fetched from the network and its time stamp; SaveDataInterface.Load takes it when it is
/// newer than the save on the device.
/// </summary>
public class SaveDataInterfaceParse : MonoBehaviour
{
	public static SaveDataInterfaceParse instance
	{
		get { return Singleton<SaveDataInterfaceParse>.instance; }
	}

	public Hashtable loadedData;
	public bool parsedNetworkTimestamp;
	public DateTime loadtimeTime;
}
