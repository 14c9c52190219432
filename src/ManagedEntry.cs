/// <summary>
/// Base of every data entry. JsonManager catalogues entries by id; displayName is the name that
/// Entry.Ref and ChallengeManager.AddScore look entries up by.
/// </summary>
[System.Serializable]
public class ManagedEntry
{
	public int id;
	public string displayName;
}
