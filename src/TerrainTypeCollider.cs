/*
 * Tags an object with a terrain type, a pitch value and per-trick multipliers; it only stores
 * inspector values.
 */
using UnityEngine;

[AddComponentMenu("Audio/Terrain Type Collider")]
public class TerrainTypeCollider : MonoBehaviour
{
	public TerrainType terrainType;
    public float terrainPitch = 1.0f;

    public float trickFromToMultiplier;
    public float trickOverMultiplier;
	public float trickVertMultiplier = 1;
	public float trickManualMultiplier = 1;
	public float trickGrindMultiplier = 1;
}
