/*
 * Holds an array of per-build SynchedBuildData entries, with no behavior of its own.
 */
using UnityEngine;
[System.Serializable]
public class SynchedBuildSettingsData
{
    public SynchedBuildData[] entries;
}
