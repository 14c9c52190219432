/*
 * Reports device and screen traits through a singleton accessor. The virtual hooks default to the
 * high-end case: no low-end graphics, no low memory, and no shader LOD cap. The resolution checks
 * compare the main camera's pixel size, or the screen size when there is no main camera, against
 * exact landscape sizes. The phone guess is computed on the first call and cached in two fields.
 */
using UnityEngine;
using System;

public class SystemIdentifier : MonoBehaviour
{
	private bool haveDeterminedPhoneGuess;
	private bool isPhoneBestGuess;

	public static SystemIdentifier instance { get { return Singleton<SystemIdentifier>.instance; } }
	
	public virtual void LogSystemInfo()
	{
		// Builds one newline-separated report and passes it to GeneratedPlugin.DebugLog in a
		// single call.
		GeneratedPlugin.DebugLog(""
			+ "SystemInfo.deviceModel " + SystemInfo.deviceModel + "\n"
			+ "SystemInfo.deviceName " + SystemInfo.deviceName + "\n"
			+ "SystemInfo.deviceUniqueIdentifier " + SystemInfo.deviceUniqueIdentifier + "\n"
			+ "SystemInfo.deviceUniqueIdentifier " + SystemInfo.deviceUniqueIdentifier + "\n"			
			+ "SystemInfo.graphicsDeviceID " + SystemInfo.graphicsDeviceID + "\n"			
			+ "SystemInfo.graphicsDeviceName " + SystemInfo.graphicsDeviceName + "\n"			
			+ "SystemInfo.graphicsDeviceVendor " + SystemInfo.graphicsDeviceVendor + "\n"			
			+ "SystemInfo.graphicsDeviceVendorID " + SystemInfo.graphicsDeviceVendorID + "\n"			
			+ "SystemInfo.graphicsDeviceVersion " + SystemInfo.graphicsDeviceVersion + "\n"			
			+ "SystemInfo.graphicsMemorySize " + SystemInfo.graphicsMemorySize + "\n"			
			+ "SystemInfo.graphicsPixelFillrate " + SystemInfo.graphicsPixelFillrate + "\n"			
			+ "SystemInfo.graphicsShaderLevel " + SystemInfo.graphicsShaderLevel + "\n"			
			+ "SystemInfo.operatingSystem " + SystemInfo.operatingSystem + "\n"			
			+ "SystemInfo.processorCount " + SystemInfo.processorCount + "\n"			
			+ "SystemInfo.processorType " + SystemInfo.processorType + "\n"			
			+ "SystemInfo.supportsImageEffects " + SystemInfo.supportsImageEffects + "\n"			
			+ "SystemInfo.supportsRenderTextures " + SystemInfo.supportsRenderTextures + "\n"			
			+ "SystemInfo.supportsShadows " + SystemInfo.supportsShadows + "\n"			
			+ "SystemInfo.supportsVertexPrograms " + SystemInfo.supportsVertexPrograms + "\n"			
			+ "SystemInfo.systemMemorySize " + SystemInfo.systemMemorySize + "\n"			
			+ "Screen.width " + Screen.width + "\n"			
			+ "Screen.height " + Screen.height + "\n"
			+ "Application.internetReachability " + Application.internetReachability + "\n" // enum
		   );
	}
	
	public virtual bool IsLowEndGraphicsDevice()
	{
		return false;
	}
	
	public virtual void SetupShaderLOD()
	{
		// Int32.MaxValue sets no cap, so every shader LOD stays allowed.
		Shader.globalMaximumLOD = Int32.MaxValue;
	}
		
	public virtual bool IsLowMemoryDevice()
	{
		return false;
	}
	
	public bool IsIpadResolution()
	{
		float width = Screen.width;
		float height = Screen.height;
		
		// The main camera's pixel size replaces the screen size whenever a main camera exists.
		if (Camera.mainCamera != null)
		{
			width = Camera.mainCamera.pixelWidth;
			height = Camera.mainCamera.pixelHeight;
		}

		// Only an exact match counts, so a portrait 768 by 1024 returns false.
		if (width == 1024 && height == 768)
		{
			return true;
		}

		return false;
	}

	public bool IsRetinaResolution()
	{
		float width = Screen.width;
		float height = Screen.height;
		
		if (Camera.mainCamera != null)
		{
			width = Camera.mainCamera.pixelWidth;
			height = Camera.mainCamera.pixelHeight;
		}
				
		if (width == 960 && height == 640)
		{
			return true;
		}

		return false;
	}
	
	public bool Is3GSResolution()
	{
		float width = Screen.width;
		float height = Screen.height;
		
		if (Camera.mainCamera != null)
		{
			width = Camera.mainCamera.pixelWidth;
			height = Camera.mainCamera.pixelHeight;
		}
				
		if (width == 480 && height == 320)
		{
			return true;
		}
		
		return false;
	}  
	
	public bool IsPhoneBestGuess()
	{
		// The guess is worked out once, and later calls return the cached value even if the screen
		// changes.
		if(!haveDeterminedPhoneGuess)
		{
			isPhoneBestGuess = DeterminePhoneBestGuess();
			haveDeterminedPhoneGuess = true;
		}
		return isPhoneBestGuess;
	}
	
	public bool DeterminePhoneBestGuess()
	{
		// Any screen under 500 pixels tall counts as a phone without further checks.
		if(Screen.height < 500)
			return true;
		
		// On iPhone, screens 500 or more pixels tall fall through to false.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
		}
		else if(Application.platform == RuntimePlatform.Android)
		{	
			// Each Java object is wrapped in using, so its reference is released when the block
			// exits.
			using(var UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using(var DisplayMetrics = new AndroidJavaClass("android.util.DisplayMetrics"))
			using(var metrics = new AndroidJavaObject("android.util.DisplayMetrics"))
			using(var currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			using(var windowManager = currentActivity.Call<AndroidJavaObject>("getWindowManager"))
			using(var display = windowManager.Call<AndroidJavaObject>("getDefaultDisplay"))
			{
				display.Call("getMetrics", metrics);
				
				float xdpi = metrics.Get<float>("xdpi");
				float ydpi = metrics.Get<float>("ydpi");
				
				// Using the smaller dpi axis gives the larger inch estimate.
				float smallerApi = xdpi;
				if(ydpi < smallerApi)
					smallerApi = ydpi;
				
				// Screen height in pixels divided by dpi gives inches. For example, 720 over 320
				// is 2.25, which is under 4, so the device is a phone. 1600 over 240 is about
				// 6.67, so it is not.
				float size = Screen.height / smallerApi;
				
				if(size < 4f)
					return true;
			}
		}
		
		return false;
	}
}
