using UnityEngine;

/// <summary>
/// Version stamp of the synced data bundle, its main asset. oaDate is an OLE Automation date, as
/// GeneratedBuild.oaDate is.
/// </summary>
public class RemoteSyncVersion : ScriptableObject
{
	public static RemoteSyncVersion instance;

	public int svnRevision;
	public double oaDate;
}
