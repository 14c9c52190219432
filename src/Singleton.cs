using UnityEngine;

public class Singleton<T> where T : Component
{
	private static T sInstance;

	/// <summary>
	/// The one live T in the scene, found on first use; null when there is none.
	/// </summary>
	public static T instance
	{
		get
		{
			if (sInstance == null)
			{
				sInstance = (T)Object.FindObjectOfType(typeof(T));
			}
			return sInstance;
		}
	}
}
