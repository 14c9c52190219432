/*
 * Base for objects replaced by key; the default Replace does nothing except log an error when
 * replacementKey is set.
 */
using UnityEngine;

public class Replaceable : MonoBehaviour {

	[HideInInspector]
	public string replacementKey = string.Empty;
	
	public virtual void Replace(string keyIn, object replacement)
	{
		if(!string.IsNullOrEmpty(replacementKey)) {
			GeneratedPlugin.DebugLogError("need to implement replacement function for object "+name+" of type " + GetType());
		}
	}
}
