/*
 * Base for list entries that create their own Transform and fill it in. Static helpers re-run
 * Refresh over an MUIList, pairing dynamic element i with the entry whose id sits at index i of
 * the list's customData.
 */
using UnityEngine;

[System.Serializable]
public abstract class ListEntryData : ManagedEntry {
	protected abstract Transform CreateIfValid ();
	public abstract void Refresh  (Transform t);

	public Transform Setup ()
	{	
		Transform t = CreateIfValid ();
		// When CreateIfValid returns null, Setup skips Refresh and returns null.
		if(t != null) Refresh (t);
		return t;

	}


	/// <summary>
	/// The search starts at the element's parent and climbs to the nearest MUIList.
	/// </summary>
	public static void RefreshEntries (MUIElement element)
	{
		Transform cur=element.transform.parent;
		MUIList list=null;
		while(cur!=null)
		{
			list = (MUIList) cur.GetComponent(typeof(MUIList));
			if(list!=null)
				break;
			
			cur = cur.parent;
		}

		if(list==null)
		{
			GeneratedPlugin.DebugLogError("didn't find parent");
			return;
		}
		RefreshEntries (list);
	}

	public static void RefreshEntries (MUIList list)
	{
		ManagedEntryRef[] entries = (ManagedEntryRef[]) list.customData;
		if (entries == null) {
			GeneratedPlugin.DebugLogError ("was expecting customData?");
			return;
		}
		// If the counts differ, no element is refreshed at all.
		if(entries.Length == list.GetDynamicLength ()){
			for(int i = 0; i < list.GetDynamicLength ();i++){
				ManagedEntryRef mer = entries [i];
				ListEntryData led = (ListEntryData)JsonManager.ManagedEntriesDictionary [typeof(ManagedEntry)] [mer.id];

				MUIElement uie = list.GetDynamicElement (i);
				led.Refresh (uie.transform);
			}
		}else{
			GeneratedPlugin.DebugLogError ("mismatch between data entries and list entries");

		}
	}
}
