using UnityEngine;
/// <summary>
/// Holds ids, not entries, so one ListEntryData can appear in several lists without being copied.
/// </summary>
[System.Serializable]
public class ListData
{
    //This class is basically a list of entries. the Entries are abstract
    //which means that we can't serialize/deserialize it to a json string on its own. So instead we have to give it a type it can create with.

    [RequireType(typeof(ListEntryData))]
    public ManagedEntryRef[] entries;
    //we're using ids to reference the list entries here
    //that allows us to share ListEntries between multiple lists, and we don't need to instantiate copies of the same entry.
}
