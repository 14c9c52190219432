/// <summary>
/// Ids of the LocalizedStringEntry texts of the results screen's flavour line.
/// </summary>
public class Strings
{
	public const int FlavorHintOne = 1069524972;
	public const int FlavorHintTwo = 1823751440;
	public const int FlavorHintThree = 217530160;
	public const int FlavorHintFour = 1272664398;
	public const int FlavorHintFive = 943255984;
	public const int FlavorHintSix = 1542065669;
	public const int FlavorHintSeven = 917332816;
	public const int FlavorHintEight = 1331289976;
	public const int FlavorNewPersonalBest = 350507191;
	public const int FlavorNewHighScore = 821488776;
	public const int FlavorFarthestRun = 115473891;
}
