// Stand-in for the Unity engine (headless): Object, with destroyed-equals-null, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public HideFlags hideFlags { get; set; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public override bool Equals(object o)
		{
			return o is Object ? this == (Object)o : o == null && IsNull(this);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static void Destroy(Object obj)
		{
			if (!IsNull(obj))
				Runtime.destroyQueue.Add(obj);
		}

		/// <summary>
		/// The allowDestroyingAssets argument is ignored here and the object goes straight to
		/// Runtime.DestroyNow, whereas Unity refuses to destroy an asset unless that argument is
		/// true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			Runtime.DestroyNow(obj);
		}

		/// <summary>
		/// The body is empty, so the call has no effect in this stub; Unity marks the object so
		/// that it survives the loading of a new scene.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj)
		{
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>
		/// Only components on active objects are gathered here, so asking for typeof(GameObject)
		/// gives an empty array in this stub, unlike Unity, which returns the active GameObjects
		/// themselves.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Runtime.Scene())
				if (go.active)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c) && !c.destroyed)
							found.Add(c);
			return found.ToArray();
		}

		public static Object Instantiate(Object original)
		{
			Component c = original as Component;
			GameObject go = original as GameObject ?? (c != null ? c.gameObject : null);
			if (go == null)
				return Cloner.CloneAsset(original);
			Transform t = go.transform;
			return Instantiate(original, t.position, t.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Component c = original as Component;
			GameObject go = original as GameObject ?? c.gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = Cloner.CloneTree(go, null, map);
			clone.name = go.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			clone.transform.localScale = go.transform.localScale;
			Cloner.CopyFields(map);
			Runtime.Created(clone);
			return map[original];
		}
	}

	// Deep copy of a GameObject subtree with its components and their serialised fields, as Instantiate does.
	static class Cloner
	{
		public static GameObject CloneTree(GameObject go, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(go.name, false);
			clone.activeSelf = go.activeSelf;
			clone.layer = go.layer;
			clone.tag = go.tag;
			map[go] = clone;
			Transform t = go.transform, ct = clone.transform;
			map[t] = ct;
			ct.SetParentRaw(parent);
			ct.localPosition = t.localPosition;
			ct.localRotation = t.localRotation;
			ct.localScale = t.localScale;
			foreach (Component c in go.components)
			{
				if (c is Transform)
					continue;
				Component cc = clone.CreateComponent(c.GetType());
				Behaviour b = c as Behaviour;
				if (b != null)
					((Behaviour)cc).enabledSelf = b.enabledSelf;
				map[c] = cc;
			}
			foreach (Transform child in t.children)
				CloneTree(child.gameObject, ct, map);
			return clone;
		}

		public static void CopyFields(Dictionary<Object, Object> map)
		{
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyObjectFields(pair.Key, pair.Value, map);
		}

		public static Object CloneAsset(Object original)
		{
			Object clone = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyObjectFields(original, clone, new Dictionary<Object, Object>());
			clone.name = original.name + "(Clone)";
			return clone;
		}

		static void CopyObjectFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

		public static List<FieldInfo> SerializedFields(Type type)
		{
			List<FieldInfo> fields;
			if (fieldCache.TryGetValue(type, out fields))
				return fields;
			fields = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f))
						fields.Add(f);
			fieldCache[type] = fields;
			return fields;
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
				return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
				return false;
			return IsSerializableType(f.FieldType);
		}

		static bool IsSerializableType(Type t)
		{
			// The recursion accepts nested collections such as List<int[]> or int[][] as
			// serialised and copies them, while Unity does not serialise an array or list whose
			// elements are themselves arrays or lists.
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			if (t.IsGenericType)
				return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializableType(t.GetGenericArguments()[0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t == typeof(object))
				return false;
			return t.Namespace == "UnityEngine" || t.IsSerializable;
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null)
				return null;
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.Namespace == "UnityEngine")
				return value;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in list)
					copy.Add(CopyValue(item, map));
				return copy;
			}
			object clone = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			CopyObjectFields(value, clone, map);
			return clone;
		}
	}
}
