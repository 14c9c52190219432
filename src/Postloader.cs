using UnityEngine;

/// <summary>
/// The loading screen, shown until start-up is done.
/// </summary>
public class Postloader : MonoBehaviour
{
	public static Postloader instance
	{
		get { return Singleton<Postloader>.instance; }
	}

	public void Deactivate()
	{
		gameObject.SetActiveRecursively(false);
	}
}
