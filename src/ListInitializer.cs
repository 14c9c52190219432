/*
 * Fills an MUIList from JSON list data once MasterObject has initialized, then refreshes the
 * entries in the next LateUpdate after the object is re-enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public class ListInitializer : MonoBehaviour {
	private MUIList list;
	public string listDataPath = string.Empty;
	private bool needToLateUpdate = false;
	
	void Start()
	{
		StartCoroutine(InitList());
	}
	
	protected virtual IEnumerator InitList()
	{
		while(!MasterObject.initialized) {
			yield return 0;
		}
		
		object data = JsonManager.JsonData[listDataPath];	
		System.Type type = data.GetType();

		// The data object is read by reflection, so any data type with a public field named
		// entries holding ManagedEntryRef[] works.
		FieldInfo field = type.GetField("entries");
		ManagedEntryRef[] entries = (ManagedEntryRef[])field.GetValue(data);

		list = (MUIList)GetComponent(typeof(MUIList));
		if(list == null) {
			GeneratedPlugin.DebugLogError("unable to find list?");
		}
		
		List<ManagedEntryRef> usedEntries = new List<ManagedEntryRef>();
		foreach (ManagedEntryRef entry in entries)
		{
			ListEntryData d = (ListEntryData)JsonManager.ManagedEntriesDictionary[typeof(ManagedEntry)][entry.id];

			// Entries whose Setup returns null are skipped and left out of the custom data, so the
			// data matches the added elements.
			Transform t = d.Setup();
			
			if(t != null) {
				list.AddListElement(t.gameObject);
				usedEntries.Add(entry);
			}
		}
		
		list.SetCustomData(usedEntries.ToArray());
	}
	
	public void OnEnable()
	{
		if(list != null) {
			// The refresh waits for LateUpdate and happens only after the list has been built.
			needToLateUpdate = true;
		}
	}
	
	public void LateUpdate()
	{
		if(needToLateUpdate) {
			ListEntryData.RefreshEntries(list);
			needToLateUpdate = false;
		}
	}
}
