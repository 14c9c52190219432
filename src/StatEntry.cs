/// <summary>
/// Defines a stats list row that leaves all drawing to StatManager.RefreshStat for its stat, plus
/// data containers. Entries in StatsListData may reference either a StatsEntry or a
/// ListHeadingEntry.
/// </summary>
[System.Serializable]
public class StatsEntry : ListEntryData
{
	[DefaultNameField]
	public Stat stat;

	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef headingEntry;
	
	protected override UnityEngine.Transform CreateIfValid()
	{
		return Pool.Instantiate(AssetManager.instance.GetAsset<UnityEngine.Transform>("StatEntry"));
	}

	public override void Refresh(UnityEngine.Transform t)
	{
		StatManager.RefreshStat(stat, t);
	}
}

[System.Serializable]
public class StatsData
{
	public StatsEntry[] entries;
}

[System.Serializable]
public class StatsListData
{
	[RequireType(typeof(StatsEntry))]
	[RequireType(typeof(ListHeadingEntry))]
	public ManagedEntryRef[] entries;
}
