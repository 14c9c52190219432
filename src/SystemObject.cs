using UnityEngine;

public class SystemObject : MonoBehaviour
{
	/// <summary>
	/// Empty here, so calling it has no effect on this platform.
	/// </summary>
	public static void RefreshAssets()
	{
	}
	
	/*****
	 * Platform Specific Functions Here
	 ****/
	
	/* Calls do nothing on the Generic version. Use for functions that need to be setup for a specific platform
	 * Place in SystemObject of the applicable platform sub-folder, and call them from a platform specific function
	 */
	
	public static void SwitchToIphone()
	{
	}

}
