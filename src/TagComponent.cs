using UnityEngine;

/// <summary>
/// Marks what a collider belongs to. An object without one is untagged: a wall or an obstacle.
/// </summary>
public class TagComponent : MonoBehaviour
{
	public enum Tag
	{
		Untagged,
		Player,
		Collector,
		Projectile,
	}

	public Tag type = Tag.Untagged;

	static Tag GetTag(GameObject go)
	{
		TagComponent t = go.GetComponent<TagComponent>();
		return t != null ? t.type : Tag.Untagged;
	}

	public static bool IsCollector(GameObject go)
	{
		return GetTag(go) == Tag.Collector;
	}

	public static bool IsProjectile(GameObject go)
	{
		return GetTag(go) == Tag.Projectile;
	}

	public static bool IsPlayer(GameObject go)
	{
		return GetTag(go) == Tag.Player;
	}

	public static bool IsUntagged(GameObject go)
	{
		return GetTag(go) == Tag.Untagged;
	}
}
