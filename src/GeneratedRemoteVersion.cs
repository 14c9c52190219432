/// <summary>
/// Static remote version number and Unity version string.
/// </summary>
public class GeneratedRemoteVersion
{
	public static int version = 161;
	public static string unityVersion = "3.5.6f4";
}
