// Stand-in for the Unity engine (headless): GameObject, with the Unity 3.5 `active` flag of its own.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool isAsset, inScene;
		Transform t;

		/// <summary>
		/// Any int is kept here, while Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is kept as the tag here, while Unity rejects a tag that isn't defined.
		/// </summary>
		public string tag { get; set; }

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool register)
		{
			this.name = name;
			tag = "Untagged";
			t = (Transform)CreateComponent(typeof(Transform));
			if (register)
				Runtime.Created(this);
		}

		public Transform transform { get { return t; } }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public bool active
		{
			get { return activeSelf; }
			set
			{
				if (activeSelf == value)
					return;
				activeSelf = value;
				Runtime.Refresh(this);
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in t.children.ToArray())
				child.gameObject.SetActiveRecursively(state);
		}

		internal Component CreateComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			return c;
		}

		public Component AddComponent(Type type)
		{
			Component c = CreateComponent(type);
			Runtime.Refresh(this);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component[] GetComponents(Type type)
		{
			return components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
		}

		public Component GetComponentInChildren(Type type)
		{
			if (activeSelf)
			{
				Component c = GetComponent(type);
				if (c != null)
					return c;
			}
			foreach (Transform child in t.children)
			{
				Component c = child.gameObject.GetComponentInChildren(type);
				if (c != null)
					return c;
			}
			return null;
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			CollectInChildren(type, includeInactive, found);
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<Component> found = new List<Component>();
			CollectInChildren(typeof(T), includeInactive, found);
			return found.ConvertAll(c => (T)c).ToArray();
		}

		void CollectInChildren(Type type, bool includeInactive, List<Component> found)
		{
			if (activeSelf || includeInactive)
				found.AddRange(GetComponents(type));
			foreach (Transform child in t.children)
				child.gameObject.CollectInChildren(type, includeInactive, found);
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					received |= Runtime.Send((MonoBehaviour)c, methodName, value, value != null);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// This does nothing here, unlike Unity, which applies the clip's values at that time to
		/// the object.
		/// </summary>
		public void SampleAnimation(AnimationClip clip, float time)
		{
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Runtime.Scene())
			{
				if (!go.activeSelf)
					continue;
				if (name.IndexOf('/') < 0)
				{
					if (go.name == name)
						return go;
				}
				else if (go.transform.parent == null)
				{
					Transform found = go.transform.Find(name.TrimStart('/'), true);
					if (found != null && found.gameObject.activeSelf)
						return found.gameObject;
				}
			}
			return null;
		}

		/// <summary>
		/// A tag that was never defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Runtime.Scene())
				if (go.activeSelf && go.tag == tag)
					return go;
			return null;
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
