// Stand-in for the native side of the outside SDKs: their answers reach the game on a later frame, as a plugin's
// UnitySendMessage or a web reply would.
using System;
using System.Collections;
using UnityEngine;

public class PluginCallbacks : MonoBehaviour
{
	static PluginCallbacks runner;

	public static void Later(Action answer)
	{
		if (runner == null)
		{
			runner = new GameObject("PluginCallbacks").AddComponent<PluginCallbacks>();
		}
		runner.StartCoroutine(Answer(answer));
	}

	static IEnumerator Answer(Action answer)
	{
		yield return 0;
		answer();
	}
}
