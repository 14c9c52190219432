/*
 * Serializable data for building levels: prefab lists per style, tutorial placements, style
 * transitions, overlay placements and per-hallway bookkeeping. HallwayInfo holds the pieces
 * spawned for one hallway. Cleanup returns them through Pool.Destroy and empties the record, while
 * TransferDataFrom hands every piece to another record and empties the source, so each spawned
 * piece is listed in one record at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LegoStyleInfo
{
	public string 			name 					= "unnamed";
	public List<Transform>	hallwayStartBufferPrefabs	= new List<Transform>();
	public List<Transform>	hallwayEndBufferPrefabs		= new List<Transform>();
	public List<Transform>	hallwayPrefabs			= new List<Transform>();
	public List<Transform>	junctionPrefabs			= new List<Transform>();
	public List<Transform>	obstaclePrefabs			= new List<Transform>();
}
[System.Serializable]
public class TutorialInfo
{
	public string 			name 						= String.Empty;
	public int 				tutorialHallwayLength 		= 5;
	public List<TutorialObjectInfo>	tutorialObjects			= null;
	public List<Transform>	junctionPrefabs				= null;
}
[System.Serializable]
public class TutorialObjectInfo
{
	public Transform	prefab					= null;
	public float		position				= 0f;
	public float		angle					= 0f;
	public int			checkPoint				= 0;
	internal bool 		isUsable 				= true;
}
[System.Serializable]
public class LegoStyleTransitionInfo
{
	public List<Transform>	prefabs 				= new List<Transform>();
	public int fromIndex							= -1;
	public int toIndex								= -1;
}

[System.Serializable]
public class OverlayInfo
{
	/// <summary>
	/// positions and angles are parallel lists: entry i of each describes one overlay, and the
	/// methods here add and clear them together.
	/// </summary>
	public List<float> positions = new List<float>();
	public List<float> angles = new List<float>();

	public void Add(float pos, float angle)
	{
		positions.Add(pos);
		angles.Add(angle);
	}

	public void Clear()
	{
		positions.Clear();
		angles.Clear();
	}

	public void TransferDataFrom(OverlayInfo fromInfo)
	{
		Clear();
		positions.AddRange(fromInfo.positions);
		angles.AddRange(fromInfo.angles);
	}

	public void Dump()
	{
		string dumpString = "Dumping overlayInfo:\n";
		// Each line shows a position with its angle in brackets, for example 12.5 (90).
		for(int i=0;i<angles.Count;i++)
		{
			dumpString += "    " + positions[i] + " (" + angles[i] + ")\n";
		}
		GeneratedPlugin.DebugLog(dumpString);
	}
}

[System.Serializable]
public class HallwayInfo
{
	public OverlayInfo overlayInfo = new OverlayInfo();
	public LegoHallway entryBufferSegment = null;
	public LegoHallway exitBufferSegment = null;
	public LegoJunction junctionSegment = null;
	public LegoStyleInfo startingStyle = null;
	public LegoStyleInfo endingStyle = null;
	public float endingStyleLength = 0f;
	public bool canGenerateObstacles = false;
	public float length = 0f;
	
	public List<LegoHallway> 	hallwaySegments = new List<LegoHallway>();
	public List<Transform> 		spawnedObjects 	= new List<Transform>();
	public List<LegoObstacle> 	obstacles 		= new List<LegoObstacle>();

	public void DumpOverlayInfo()
	{
		overlayInfo.Dump();
	}

	/// <summary>
	/// Obstacles start at the end of the entry buffer if there is one, else at the first segment's
	/// entry, else at the exit buffer's entry, else null.
	/// </summary>
	public Transform GetObstacleStartPoint()
	{
		if(entryBufferSegment != null)
		{
			return entryBufferSegment.exitPoint;
		}
		if(hallwaySegments.Count > 0)
		{
			return hallwaySegments[0].entryPoint;
		}
		if (exitBufferSegment != null)
		{
			return exitBufferSegment.entryPoint;
		}
		return null;
	}

	public bool IsClean()
	{
		// True only when the record references no pieces; length, styles and overlays are not
		// checked.
		return entryBufferSegment == null && exitBufferSegment == null && junctionSegment == null && hallwaySegments.Count == 0 && spawnedObjects.Count == 0 && obstacles.Count == 0;
	}
	public void Cleanup()
	{
		if(entryBufferSegment != null)
		{
			// Pieces go through Pool.Destroy before Clear drops the references; clearing first
			// would lose them.
			Pool.Destroy(entryBufferSegment.gameObject);
		}
		if(exitBufferSegment != null)
		{
			Pool.Destroy(exitBufferSegment.gameObject);
		}
		if(junctionSegment != null)
		{
			Pool.Destroy(junctionSegment.gameObject);
		}
		for(int i=0;i<hallwaySegments.Count;i++)
		{
			Pool.Destroy(hallwaySegments[i].gameObject);
		}
		for(int i=0;i<spawnedObjects.Count;i++)
		{
			Pool.Destroy(spawnedObjects[i].gameObject);
		}
		for(int i=0;i<obstacles.Count;i++)
		{
			Pool.Destroy(obstacles[i].gameObject);
		}
		Clear();
	}
	/// <summary>
	/// Leaves startingStyle, endingStyle and endingStyleLength as they are.
	/// </summary>
	private void Clear()
	{
		entryBufferSegment 	= null;
		exitBufferSegment 	= null;
		junctionSegment 	= null;
		length				= 0f;
		canGenerateObstacles= false;
		hallwaySegments.Clear();
		spawnedObjects.Clear();
		obstacles.Clear();
		overlayInfo.Clear();
	}
	public void TransferDataFrom(HallwayInfo fromInfo)
	{
		Clear();
		entryBufferSegment 	= fromInfo.entryBufferSegment;
		exitBufferSegment 	= fromInfo.exitBufferSegment;
		junctionSegment 	= fromInfo.junctionSegment;
		startingStyle 		= fromInfo.startingStyle;
		endingStyle 		= fromInfo.endingStyle;
		endingStyleLength	= fromInfo.endingStyleLength;
		hallwaySegments.AddRange(fromInfo.hallwaySegments);
		spawnedObjects.AddRange(fromInfo.spawnedObjects);
		obstacles.AddRange(fromInfo.obstacles);
		// Overlay data is copied before fromInfo.Clear below, which empties the source lists.
		overlayInfo.TransferDataFrom(fromInfo.overlayInfo);
		canGenerateObstacles = fromInfo.canGenerateObstacles;
		length				= fromInfo.length;
		// Clearing the source without destroying anything leaves the moved pieces owned only by
		// this record.
		fromInfo.Clear();
	}
}
