// Stand-in for the Unity engine (headless): SystemInfo, fixed values of a plain device.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Apart from the machine name and the processor count, every value here is fixed, while Unity
	/// reads them from the device.
	/// </summary>
	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return "headless-" + Environment.MachineName; } }
		public static string deviceModel { get { return "Headless"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return "Android OS (headless)"; } }
		public static string processorType { get { return "headless"; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static int systemMemorySize { get { return 1024; } }
		public static int graphicsMemorySize { get { return 256; } }
		public static string graphicsDeviceName { get { return "none"; } }
		public static string graphicsDeviceVendor { get { return "none"; } }
		public static int graphicsDeviceID { get { return 0; } }
		public static int graphicsDeviceVendorID { get { return 0; } }
		public static string graphicsDeviceVersion { get { return "none"; } }
		public static int graphicsShaderLevel { get { return 20; } }
		public static int graphicsPixelFillrate { get { return 1000; } }
		public static bool supportsShadows { get { return false; } }
		public static bool supportsRenderTextures { get { return true; } }
		public static bool supportsImageEffects { get { return true; } }
		public static bool supportsVertexPrograms { get { return true; } }
	}
}
