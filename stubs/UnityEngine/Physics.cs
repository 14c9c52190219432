// Stand-in for the Unity engine (headless): colliders as world-space boxes and spheres; each fixed step, pairs
// that newly overlap (one side with a Rigidbody) raise OnTriggerEnter or OnCollisionEnter, then Stay and Exit.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null)
						return r;
				}
				return null;
			}
		}

		internal virtual Bounds WorldBounds()
		{
			return new Bounds(transform.position, Vector3.zero);
		}

		internal bool Live { get { return enabled && !destroyed && go.activeSelf && go.inScene; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Bounds WorldBounds()
		{
			Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
				b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size, corner)));
			}
			return b;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		/// <summary>
		/// The sphere becomes an axis-aligned cube of side 2r for contacts and raycasts, so a
		/// corner can register a hit that Unity's true sphere shape would miss.
		/// </summary>
		internal override Bounds WorldBounds()
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
		}
	}

	/// <summary>
	/// The body is empty, so nothing is simulated: a Rigidbody here never falls, moves or is
	/// pushed, while Unity applies gravity, forces and velocity to it.
	/// </summary>
	public sealed class Rigidbody : Component
	{
	}

	public struct Bounds
	{
		public Vector3 min, max;

		public Bounds(Vector3 center, Vector3 size)
		{
			min = center - size * 0.5f;
			max = center + size * 0.5f;
		}

		public void Encapsulate(Vector3 p)
		{
			min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
			max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
		}

		public bool Intersects(Bounds o)
		{
			return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
		}

		// The distance along the ray where it enters the box, or -1 when it misses.
		internal float Enter(Vector3 origin, Vector3 dir)
		{
			float near = 0f, far = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z, d = i == 0 ? dir.x : i == 1 ? dir.y : dir.z;
				float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
				if (Mathf.Abs(d) < 1e-8f)
				{
					if (o < lo || o > hi)
						return -1f;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
				if (near > far)
					return -1f;
			}
			return near;
		}
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		internal static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		static List<Collider> Colliders()
		{
			List<Collider> all = new List<Collider>();
			foreach (GameObject go in Runtime.Scene())
				foreach (Collider c in go.GetComponents(typeof(Collider)))
					if (c.Live)
						all.Add(c);
			return all;
		}

		/// <summary>
		/// Only trigger pairs get Stay and Exit messages here, and solid colliders pass through
		/// each other; Unity also sends OnCollisionStay and OnCollisionExit and keeps non-trigger
		/// colliders apart.
		/// </summary>
		internal static void Step()
		{
			List<Collider> all = Colliders();
			List<Bounds> bounds = all.ConvertAll(c => c.WorldBounds());
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Rigidbody ri = all[i].attachedRigidbody, rj = all[j].attachedRigidbody;
					if ((ri == null && rj == null) || ri == rj || !bounds[i].Intersects(bounds[j]))
						continue;
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(all[i], all[j]);
					now.Add(pair);
					bool trigger = all[i].isTrigger || all[j].isTrigger;
					if (!touching.Contains(pair))
						Contact(pair, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger);
					else if (trigger)
						Contact(pair, "OnTriggerStay", true);
				}
			foreach (KeyValuePair<Collider, Collider> pair in touching)
				if (!now.Contains(pair) && (pair.Key.isTrigger || pair.Value.isTrigger) && pair.Key.Live && pair.Value.Live)
					Contact(pair, "OnTriggerExit", true);
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Contact(KeyValuePair<Collider, Collider> pair, string message, bool trigger)
		{
			Deliver(pair.Key, pair.Value, message, trigger);
			Deliver(pair.Value, pair.Key, message, trigger);
		}

		// The message goes to the scripts of the collider's object and of its rigidbody's object.
		static void Deliver(Collider self, Collider other, string message, bool trigger)
		{
			object arg = trigger ? (object)other : new Collision { collider = other };
			Rigidbody body = self.attachedRigidbody;
			List<GameObject> targets = new List<GameObject> { self.gameObject };
			if (body != null && body.gameObject != self.gameObject)
				targets.Add(body.gameObject);
			foreach (GameObject target in targets)
				foreach (Component c in target.GetComponents(typeof(MonoBehaviour)))
					if (!c.destroyed)
						Runtime.Send((MonoBehaviour)c, message, arg, true);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				// A ray that starts inside a box gets Enter distance 0 and counts as a hit here,
				// unlike Unity, whose raycasts skip colliders that contain the ray's origin.
				float d = c.WorldBounds().Enter(origin, dir);
				if (d >= 0f && d <= distance)
					hits.Add(new RaycastHit { collider = c });
			}
			return hits.ToArray();
		}
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "", "Hud" };

		public static int NameToLayer(string layerName)
		{
			return System.Array.IndexOf(names, layerName);
		}
	}
}
