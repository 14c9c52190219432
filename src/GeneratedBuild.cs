/// <summary>
/// Static build settings: a Store build type, a build name, and two numeric values.
/// </summary>
public class GeneratedBuild
{
	public static BuildType type = BuildType.Store;

	public static string buildName = "android";
	public static int svnRevision = 56705;
	public static double oaDate = 41355.6597459;
}
