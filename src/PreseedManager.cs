/// <summary>
/// True while the pool is being filled ahead of play: pieces spawned then must not collect coins
/// or play sounds.
/// </summary>
public class PreseedManager
{
	public static bool isPreseeding = false;
}
