// Stand-in for the Unity engine (headless): Screen, the pixel size the host sets.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return Runtime.screenWidth; } }
		public static int height { get { return Runtime.screenHeight; } }
		public static int sleepTimeout { get; set; }
		public static bool fullScreen { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
