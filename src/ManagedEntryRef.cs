/// <summary>
/// A reference to a ManagedEntry by id. RequireType on the field names the entry type it points to.
/// </summary>
[System.Serializable]
public class ManagedEntryRef
{
	public static ManagedEntryRef RETRY_STRING = new ManagedEntryRef(955401131);
	public static ManagedEntryRef QUIT_STRING = new ManagedEntryRef(1615851776);

	public int id;

	public ManagedEntryRef()
	{
	}

	public ManagedEntryRef(int id)
	{
		this.id = id;
	}

	/// <summary>
	/// The id under its older name: a string entry's index is its id.
	/// </summary>
	public int stringEntryIndex
	{
		get { return id; }
	}

	public static implicit operator int(ManagedEntryRef entryRef)
	{
		return entryRef.id;
	}

	/// <summary>
	/// From long rather than int, so that uint ids convert too; an int overload next to a uint one
	/// would make every int literal ambiguous.
	/// </summary>
	public static implicit operator ManagedEntryRef(long id)
	{
		return new ManagedEntryRef((int)id);
	}
}
