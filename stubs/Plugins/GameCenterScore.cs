// Stand-in for the Game Center plugin's leaderboard score.
public class GameCenterScore
{
	public string alias;
	public long value;
}
