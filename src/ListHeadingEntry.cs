/*
 * Describes a list heading row: it spawns the prefab through the pool and fills the spawned
 * transform's "heading" placeholder with the referenced localized string entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ListHeadingEntry : ListEntryData
{
	[RequireType( typeof( LocalizedStringEntry ) ) ]
	[DefaultNameField]
	public ManagedEntryRef  headerEntry;
	[RequireType( typeof( GameObject ) )]
	public AssetManagerRef	prefab;

	protected override Transform CreateIfValid()
	{
		return Pool.Instantiate( AssetManager.instance.GetAsset<Transform>( prefab ) );
	}

	#region implemented abstract members of ListEntryData

	public override void Refresh (Transform t)
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		// The entry reference itself goes into the dictionary; no text is looked up here.
		dict["heading"] = headerEntry;
		Util.DoReplacements( t, dict );
	}

	#endregion
}
