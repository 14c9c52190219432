/*
 * Holds the remote sync base address per platform; Android reuses the iOS value.
 */
using UnityEngine;

public class GameSettings {

	public static string remoteSyncURL_iOS = "http://remotesync.example/SummitX/remotesync/";
	public static string remoteSyncURL_Android = remoteSyncURL_iOS;
}
