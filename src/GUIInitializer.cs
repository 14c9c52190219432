/*
 * A persistent singleton that, when Initialize is called, warms up every screen prefab in a
 * coroutine. It creates each screen far off along z, enables them all for several frames, then
 * moves them back and disables them, and finally sets areListsInitialized. Duplicate instances
 * destroy themselves in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIInitializer : MonoBehaviour
{
	internal bool areListsInitialized = false;

	bool isInitialized = false;

	public List<Transform> screenPrefabs = new List<Transform>();

	List<MUIElement> screens = new List<MUIElement>();

	public static GUIInitializer instance
	{
		get
		{
			return Singleton<GUIInitializer>.instance;
		}
	}

	void Start()
	{
		if (instance != this)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(this);
	}

	public void Initialize()
	{
		// Later calls are ignored, so the screens are created only once.
		if (isInitialized) return;
		isInitialized = true;
		
		StartCoroutine(InitializeLists());
	}
	
	IEnumerator InitializeLists()
	{
		// While enabled, the screens sit 10000 units along z from their prefab positions.
		Vector3 positionOffset = new Vector3(0, 0, 10000);
		
		for (int i = 0; i < screenPrefabs.Count; ++i)
		{
			Transform newScreen = Pool.Instantiate(screenPrefabs[i], screenPrefabs[i].position + positionOffset, screenPrefabs[i].rotation);
			MUIElement element = newScreen.GetComponent<MUIElement>();
			if (element != null)
			{
				// Prefabs without an MUIElement are still created and parented but never enabled,
				// moved back or disabled.
				screens.Add(element);
			}
			
			newScreen.parent = transform;
		}
		ElapsedTimeTracker.LogTime("GUIInitializer.AllScreensInstantiated");
		// Yielding 0 waits one frame.
		yield return 0;
		
		for (int i = 0; i < screens.Count; ++i)
		{
			screens[i].SetEnabled(true);
		}
		ElapsedTimeTracker.LogTime("GUIInitializer.AllScreensEnabled");
		yield return 0;
		yield return 0;
		
		for (int i = 0; i < screens.Count; ++i)
		{
			// The screens are moved back to their prefab positions before being disabled.
			screens[i].transform.position -= positionOffset;
			screens[i].SetEnabled(false);
		}
		ElapsedTimeTracker.LogTime("GUIInitializer.AllScreensDisabled.Done");
		
		areListsInitialized = true;
	}
}
