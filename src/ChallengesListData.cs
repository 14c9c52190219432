/// <summary>
/// The challenges in display order.
/// </summary>
[System.Serializable]
public class ChallengesListData
{
	[RequireType(typeof(ChallengeEntry))]
	public ManagedEntryRef[] entries;
}
