// Stand-in for the PlayHaven ads SDK's content-request component that each ad placement object holds.
using UnityEngine;

public class PlayHavenContentRequester : MonoBehaviour
{
	void RequestPlayHavenContent()
	{
		PlayHavenManager.instance.ContentRequest(name);
	}
}
