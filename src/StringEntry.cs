/// <summary>
/// Ids of the LocalizedStringEntry texts of the pause, results and stats screens.
/// </summary>
public class StringEntry
{
	/// <summary>
	/// Being const ints, these ids are copied into the code that uses them, and they convert to
	/// ManagedEntryRef through its implicit operator from long.
	/// </summary>
	public const int RestartThisLevelWithNoCoinsCollected = 1073448633;
	public const int GoToMenuWithNoCoinsCollected = 1626069069;
	public const int No = 1443673582;
	public const int Yes = 534862374;
	public const int Cancel = 2073633264;
	public const int MainMenu = 558392196;
	public const int MetersAsWordAbbreviated = 692991742;
	/// <summary>
	/// Nothing here checks a value against the entries, so a wrong id silently refers to another
	/// entry or to none.
	/// </summary>
	public const int AllObjectivesComplete = 590505107;
	public const int UpgradesAvailable = 1154618683;
	public const int Buy = 497509183;
	public const int Upgrades = 2104337315;
	public const int Available = 1799183002;
	public const int ItemsAvailableToPurchase = 418637431;
	public const int Play = 1558968402;
	public const int PlayAgain = 306795390;
	public const int GoToStore = 613763124;
	public const int Multiplier = 1613946848;
	public const int VersionAsWord = 932335070;
}
