using System.Collections.Generic;

public class Entry
{
	/// <summary>
	/// A reference to the loaded entry whose displayName is the given name; id 0 when none has it.
	/// </summary>
	public static ManagedEntryRef Ref(string displayName)
	{
		foreach (ManagedEntry entry in JsonManager.ManagedEntriesDictionary[typeof(ManagedEntry)].Values)
		{
			if (entry.displayName == displayName)
			{
				return new ManagedEntryRef(entry.id);
			}
		}
		GeneratedPlugin.DebugLogError("no entry named " + displayName);
		return new ManagedEntryRef();
	}
}
