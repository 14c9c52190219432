using UnityEngine;
using System.Collections;

/// <summary>
/// Base for login steps. LoginCoroutine must end by setting loginInitialized or failed, or the
/// master sequence keeps waiting on it.
/// </summary>
public abstract class LoginObject : Saveable
{
	/// <summary>if this object has been initialized - used by login master object</summary>
	internal bool loginInitialized = false;
	/// <summary>if this object failed for some reason such as the save data didn't match the hash</summary>
	internal bool failed = false;
	
	/// <summary>determines the order of execution of login objects</summary>
	public abstract int GetPriority();
	
	/// <summary>the login routine - the heart of the login</summary>
	protected abstract IEnumerator LoginCoroutine();
	
	/// <summary>
	/// Certain things cannot be done in the Unity editor such as using Plugins
	/// some things also are better as prefabs, so for example if you create a prefab
	/// and only enable one object. If for some reason you disable the LoginMasterobject in
	/// the editor it may render some LoginObjects non-functional in editor, so by having an
	/// override of worksInEditor you can mitigate this.
	/// </summary>
	public virtual bool worksInEditor()
	{
		return false;
	}
	
	/// <summary>
	/// for when RetryPreviousLogin is called, this should just reset it back to its default - used by login master object for the log out button
	/// </summary>
	public virtual void ResetLogin()
	{
		
	}
	
	/// <summary>
	/// called to start the login sequence, the coroutine is defined by the derived class
	/// </summary>
	public void LoginInit()
	{
		// Cleared first so a restart never reports the previous run's result.
		loginInitialized = false;
		failed = false;
		GeneratedPlugin.DebugLog("LoginInit " + GetType());
		// Started by name so that Kill's StopCoroutine("LoginCoroutine") can stop it.
		StartCoroutine("LoginCoroutine");
	}
	/// <summary>
	/// used for when login is interrupted by pausing or destruction etc.
	/// </summary>
	public virtual void Kill()
	{
		StopCoroutine("LoginCoroutine");
	}
	/// <summary>
	/// if paused stop the login, this will prevent some errors.
	/// </summary>
	/// <param name="paused"></param>
	public virtual void OnApplicationPause(bool paused)
	{
		// Resuming does not restart the login here; LoginMasterObject reruns the whole sequence
		// instead.
		if (paused)
		{
			Kill();
		}
	}
	
	#region Utilities
	/// <summary>
	/// Utility comparison function for sorting.
	/// </summary>
	/// <param name="a"></param>
	/// <param name="b"></param>
	/// <returns></returns>
	static public int SortByPriority(LoginObject a, LoginObject b)
	{
		// Ascending by priority. Equal priorities return 0, and List.Sort is not stable, so tied
		// objects may run in either order.
		if (a.GetPriority() > b.GetPriority())
		{
		    return 1;
		}
		
		if (a.GetPriority() < b.GetPriority())
		{
		    return -1;
		}
		
		return 0;
	}
	#endregion
}
