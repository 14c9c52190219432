// Stand-in for the Unity engine (headless): the player loop that the host drives. Not a Unity API:
// it holds the scene, sends the messages by reflection, runs coroutines and defers Destroy to the end of a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Runtime
	{
		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
		static float fixedTime;

		// While a scene is being built, objects get no messages; EndScene wakes them as a scene load does.
		public static bool loading { get; private set; }
		public static bool quitRequested;
		public static bool debugBuild;
		public static string persistentDataPath = ".";
		public static string dataPath = ".";
		public static int screenWidth = 480, screenHeight = 800;

		public static void BeginScene()
		{
			foreach (GameObject go in scene)
				MarkDestroyed(go);
			scene.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			methodCache.Clear();
			fixedTime = 0f;
			quitRequested = false;
			// Time.time and frameCount restart from zero here, whereas a scene load in Unity keeps
			// them running.
			Time.Reset();
			Input.Reset();
			Physics.touching.Clear();
			PlayerPrefs.Reset();
			Application.logCallback = null;
			loading = true;
		}

		public static void EndScene()
		{
			loading = false;
			foreach (GameObject go in scene.ToArray())
				Refresh(go);
		}

		// Takes a subtree out of the scene: it becomes an asset (a prefab) that Instantiate copies.
		public static GameObject MakePrefab(GameObject go)
		{
			go.isAsset = true;
			go.inScene = false;
			scene.Remove(go);
			foreach (Transform child in go.transform.children)
				MakePrefab(child.gameObject);
			return go;
		}

		public static IEnumerable<GameObject> Scene()
		{
			return scene.ToArray();
		}

		internal static void Created(GameObject root)
		{
			List<GameObject> tree = new List<GameObject>();
			Collect(root, tree);
			foreach (GameObject go in tree)
				if (!go.isAsset && !go.inScene)
				{
					go.inScene = true;
					scene.Add(go);
				}
			foreach (GameObject go in tree)
				Refresh(go);
		}

		static void Collect(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.transform.children)
				Collect(child.gameObject, tree);
		}

		// Fires Awake, OnEnable and OnDisable where a behaviour's state has changed.
		internal static void Refresh(GameObject go)
		{
			if (loading || go.isAsset || go.destroyed || !go.inScene)
				return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed)
					continue;
				if (go.activeSelf && !mb.awoken)
				{
					mb.awoken = true;
					Send(mb, "Awake", null, false);
				}
				bool live = go.activeSelf && mb.enabledSelf && mb.awoken && !mb.destroyed && !go.destroyed;
				if (live != mb.live)
				{
					mb.live = live;
					Send(mb, live ? "OnEnable" : "OnDisable", null, false);
				}
			}
			if (!go.activeSelf)
				coroutines.RemoveAll(co => co.owner.go == go);
		}

		public static void Step(float dt)
		{
			Time.Advance(dt);
			RunStarts();
			fixedTime += Time.deltaTime;
			// Fixed steps per frame have no cap here, while Unity limits the time one frame can
			// feed them through Time.maximumDeltaTime.
			while (fixedTime >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				fixedTime -= Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics.Step();
			}
			Broadcast("Update");
			RunCoroutines();
			Animation.Animate(Time.deltaTime);
			Broadcast("LateUpdate");
			FlushDestroys();
			Input.EndFrame();
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (GameObject go in scene.ToArray())
					foreach (Component c in go.components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb == null || !mb.live || mb.started)
							continue;
						mb.started = true;
						any = true;
						IEnumerator routine = Call(mb, "Start", null, false) as IEnumerator;
						if (routine != null)
							StartCoroutine(mb, routine, null);
					}
				if (!any)
					return;
			}
		}

		public static void Broadcast(string message)
		{
			Broadcast(message, null, false);
		}

		public static void Broadcast(string message, object arg, bool hasArg)
		{
			foreach (GameObject go in scene.ToArray())
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.live && mb.started)
						Send(mb, message, arg, hasArg);
				}
		}

		// OnApplicationPause and OnApplicationQuit reach every behaviour of an active object.
		public static void SendToAll(string message, object arg, bool hasArg)
		{
			foreach (GameObject go in scene.ToArray())
				if (go.activeSelf)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour && !c.destroyed)
							Send((MonoBehaviour)c, message, arg, hasArg);
		}

		// Input for the next frame: a key pressed, the device's acceleration, the touches and the mouse.
		public static void PressKey(KeyCode key)
		{
			Input.keysDown.Add(key);
		}

		public static void SetAcceleration(Vector3 acceleration)
		{
			Input.acceleration = acceleration;
		}

		public static void SetTouches(params Touch[] touches)
		{
			Input.touchList = touches;
			// As on a phone, the mouse position follows the first touch.
			if (touches.Length > 0)
				Input.mousePosition = touches[0].position;
		}

		internal static bool Send(MonoBehaviour mb, string name, object arg, bool hasArg)
		{
			MethodInfo m = Find(mb.GetType(), name, arg, hasArg);
			if (m == null)
				return false;
			Invoke(mb, m, m.GetParameters().Length == 0 ? null : new object[] { arg });
			return true;
		}

		internal static object Call(MonoBehaviour mb, string name, object arg, bool hasArg)
		{
			MethodInfo m = Find(mb.GetType(), name, arg, hasArg);
			return m == null ? null : Invoke(mb, m, m.GetParameters().Length == 0 ? null : new object[] { arg });
		}

		static object Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		// A message method by name on the runtime type or its bases, any access level, chosen by its parameters.
		static MethodInfo Find(Type type, string name, object arg, bool hasArg)
		{
			MethodInfo[] methods = Methods(type, name);
			if (hasArg)
				foreach (MethodInfo m in methods)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
						return m;
				}
			foreach (MethodInfo m in methods)
				if (m.GetParameters().Length == 0)
					return m;
			return null;
		}

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + ":" + name;
			MethodInfo[] methods;
			if (methodCache.TryGetValue(key, out methods))
				return methods;
			List<MethodInfo> found = new List<MethodInfo>();
			List<MethodInfo> bases = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsAbstract && !m.IsGenericMethodDefinition && !bases.Contains(m.GetBaseDefinition()))
					{
						found.Add(m);
						bases.Add(m.GetBaseDefinition());
					}
			methods = found.ToArray();
			methodCache[key] = methods;
			return methods;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (owner.destroyed || !owner.go.activeSelf)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine, methodName);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == owner && (methodName == null || co.methodName == methodName))
				{
					co.done = true;
					coroutines.Remove(co);
				}
		}

		static void Advance(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext())
				{
					Finish(co);
					return;
				}
			}
			catch (Exception e)
			{
				Finish(co);
				Debug.LogException(e);
				return;
			}
			co.waitFor = co.routine.Current;
			co.resumeFrame = Time.frameCount + 1;
			WaitForSeconds wait = co.waitFor as WaitForSeconds;
			if (wait != null)
				co.resumeTime = Time.time + wait.seconds;
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done)
					continue;
				if (co.owner.destroyed || co.owner.go.destroyed || !co.owner.go.activeSelf)
				{
					Finish(co);
					continue;
				}
				if (Ready(co))
					Advance(co);
			}
		}

		static bool Ready(Coroutine co)
		{
			if (Time.frameCount < co.resumeFrame)
				return false;
			if (co.waitFor is WaitForSeconds)
				return Time.time >= co.resumeTime;
			if (co.waitFor is WWW)
				return ((WWW)co.waitFor).isDone;
			if (co.waitFor is Coroutine)
				return ((Coroutine)co.waitFor).done;
			// Any other yielded value, WaitForEndOfFrame and WaitForFixedUpdate included, resumes
			// at the next frame's coroutine pass here, while Unity resumes those at the end of the
			// current frame or after a fixed step.
			return true;
		}

		static void FlushDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] queue = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queue)
					DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			// Destroying a Transform here takes its whole object down, while Unity refuses that
			// and logs an error.
			if (c is Transform)
				go = c.go;
			if (go != null)
			{
				List<GameObject> tree = new List<GameObject>();
				Collect(go, tree);
				foreach (GameObject g in tree)
					foreach (Component comp in g.components.ToArray())
						Disable(comp as MonoBehaviour);
				foreach (GameObject g in tree)
					foreach (Component comp in g.components.ToArray())
						if (comp is MonoBehaviour && ((MonoBehaviour)comp).awoken)
							Send((MonoBehaviour)comp, "OnDestroy", null, false);
				go.transform.SetParentRaw(null);
				foreach (GameObject g in tree)
				{
					MarkDestroyed(g);
					scene.Remove(g);
				}
			}
			else if (c != null)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				Disable(mb);
				if (mb != null && mb.awoken)
					Send(mb, "OnDestroy", null, false);
				c.go.components.Remove(c);
				c.destroyed = true;
				coroutines.RemoveAll(co => co.owner == c);
			}
			else
				obj.destroyed = true;
		}

		static void Disable(MonoBehaviour mb)
		{
			if (mb != null && mb.live)
			{
				mb.live = false;
				Send(mb, "OnDisable", null, false);
			}
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
			coroutines.RemoveAll(co => co.owner.go == go);
		}
	}
}
