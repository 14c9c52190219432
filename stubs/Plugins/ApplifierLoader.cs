// Stand-in for the Applifier cross-promotion SDK: the featured-games view is never ready; calls are logged, not sent.
using UnityEngine;

public class ApplifierLoader : MonoBehaviour
{
	public static ApplifierLoader instance
	{
		get
		{
			return Singleton<ApplifierLoader>.instance;
		}
	}

	public void Init(string gameId)
	{
		GeneratedPlugin.DebugLog("ApplifierLoader.Init: " + gameId);
	}

	public bool isViewReady(string view)
	{
		return false;
	}

	public void showFeaturedGames()
	{
		GeneratedPlugin.DebugLog("ApplifierLoader.showFeaturedGames");
	}
}
