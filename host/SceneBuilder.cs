// Builds, in code, the objects that the game's first scene and its prefabs hold; the host and the tests both use it.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;

public static partial class SceneBuilder
{
	public static void Build(string saveFolder)
	{
		Prepare(saveFolder);
		Runtime.BeginScene();
		BuildCore();
		BuildLevel();
		BuildUI();
		BuildJobs();
		BuildLogins();
		Runtime.EndScene();
	}

	// A fresh start without a scene: the game's static fields as a new process has them, the save folder and the data.
	public static void Prepare(string saveFolder)
	{
		ResetStatics(typeof(GeneratedBuild).Assembly);
		Directory.CreateDirectory(saveFolder);
		Runtime.persistentDataPath = saveFolder;
		Runtime.dataPath = FindAssets();
	}

	// The managers, in the order their updates run; MUISystem, with the camera that draws the UI, is built first (BuildUI
	// adds the screens).
	static void BuildCore()
	{
		Obj("MUISystem", null, typeof(MUISystem), typeof(Camera), typeof(AudioSource), typeof(MUISounds), typeof(MUISystemOptions));
		Obj("MasterObject", null, typeof(JsonManager), typeof(MasterObject), typeof(AnalyticsManager), typeof(SimpleInventoryManager),
			typeof(EquipmentManager), typeof(ChallengeManager), typeof(ReviewManager));
		Obj("SystemIdentifier", null, typeof(SystemIdentifier));
		Obj("ProgressionSpawner", null, typeof(ProgressionSpawner));
		Obj("SoundManager", null, typeof(AudioSource), typeof(SoundManager));
		GlobalSounds sounds = Obj("GlobalSounds", null, typeof(GlobalSounds)).GetComponent<GlobalSounds>();
		sounds.shipWhooshBy = new[] { Sound("shipWhooshBy") };
		sounds.electricalShipWhooshBy = Sound("electricalShipWhooshBy");
		Obj("InputManager", null, typeof(InputManager));
		Obj("LevelGenerator", null, typeof(LevelGenerator));
		GameObject camera = Obj("Main Camera", null, typeof(Camera), typeof(AudioListener), typeof(CameraController));
		camera.tag = "MainCamera";
		Anim(camera, Clip("CameraIntroCutscene", 3f, WrapMode.ClampForever), Clip("CameraMenuLoop", 4f, WrapMode.Loop),
			Clip("CameraMenuToGameplayCutscene", 1f, WrapMode.Once));
		GameManager game = Obj("GameManager", null, typeof(GameManager)).GetComponent<GameManager>();
		game.playerPrefab = PlayerPrefab();
		ShipPrefabs();
		Obj("PlayHavenManager", null, typeof(PlayHavenManager));
		ZaxxonAdManager ads = Obj("ZaxxonAdManager", null, typeof(ZaxxonAdManager)).GetComponent<ZaxxonAdManager>();
		foreach (FieldInfo f in typeof(ZaxxonAdManager).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
			if (f.FieldType == typeof(GameObject) && f.Name.StartsWith("ph"))
				f.SetValue(ads, Obj(f.Name, ads.transform, typeof(PlayHavenContentRequester)));
		Obj("PurchaseManager", null, typeof(PurchaseManager));
		Obj("AndroidBackButton", null, typeof(AndroidBackButton));
	}

	// The player: ShipParent holds ShipDriftParent (the ship's drift) and the missile spawners; a collector beside it.
	static Transform PlayerPrefab()
	{
		GameObject player = Obj("Player", null, typeof(Rigidbody), typeof(BoxCollider), typeof(PlayerController));
		player.AddComponent<TagComponent>().type = TagComponent.Tag.Player;
		Anim(player, Clip("PlayerIntroCutscene", 3f, WrapMode.ClampForever), Clip("PlayerMenuLoop", 4f, WrapMode.Loop),
			Clip("PlayerMenuToGameplayCutscene", 1f, WrapMode.Once));
		Transform shipParent = Obj("ShipParent", player.transform).transform;
		Anim(Obj("ShipDriftParent", shipParent), Clip("ShipDrift", 2f, WrapMode.Loop));
		Obj("MissileSpawnerLeft", shipParent).transform.localPosition = new Vector3(-1f, 0f, 1f);
		Obj("MissileSpawnerRight", shipParent).transform.localPosition = new Vector3(1f, 0f, 1f);
		GameObject collector = Obj("CoinCollector", player.transform, typeof(SphereCollider));
		collector.GetComponent<SphereCollider>().isTrigger = true;
		collector.GetComponent<SphereCollider>().radius = 2f;
		collector.AddComponent<TagComponent>().type = TagComponent.Tag.Collector;
		return Runtime.MakePrefab(player).transform;
	}

	// The prefabs the ship and decal items name: the ship (with the "decal" and "jets" children the code looks for),
	// its missile, its death effect and the decal.
	static void ShipPrefabs()
	{
		GameObject ship = Obj("Ship", null);
		Obj("decal", ship.transform);
		Obj("jets", ship.transform);
		GameObject missile = Obj("Missile", null, typeof(Rigidbody), typeof(SphereCollider), typeof(Projectile));
		missile.AddComponent<TagComponent>().type = TagComponent.Tag.Projectile;
		foreach (GameObject go in new[] { ship, missile, Obj("Explosion_Core", null), Obj("Decal", null) })
			Asset(go);
	}

	static GameObject Asset(GameObject go)
	{
		AssetManager.instance.AddAsset(Runtime.MakePrefab(go));
		return go;
	}

	public static GameObject Obj(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		foreach (Type type in components)
			Serialized(go.AddComponent(type), 0);
		return go;
	}

	// As a scene load gives them: the serialised strings, arrays, lists and plain classes of a component are never null.
	static void Serialized(object obj, int depth)
	{
		for (Type t = obj.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				Type type = f.FieldType;
				if (f.GetValue(obj) != null || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
					continue;
				if (type == typeof(string))
					f.SetValue(obj, "");
				else if (type.IsArray)
					f.SetValue(obj, Array.CreateInstance(type.GetElementType(), 0));
				else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
					f.SetValue(obj, Activator.CreateInstance(type));
				else if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(UnityEngine.Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type)
					&& !typeof(IEnumerable).IsAssignableFrom(type) && depth < 4 && type.GetConstructor(Type.EmptyTypes) != null)
				{
					object value = Activator.CreateInstance(type);
					Serialized(value, depth + 1);
					f.SetValue(obj, value);
				}
			}
	}

	static AudioClip Sound(string name)
	{
		return new AudioClip { name = name, length = 1f };
	}

	static AnimationClip Clip(string name, float length, WrapMode wrapMode, params AnimationEvent[] events)
	{
		return new AnimationClip { name = name, length = length, wrapMode = wrapMode, events = events };
	}

	static Animation Anim(GameObject go, params AnimationClip[] clips)
	{
		Animation animation = go.AddComponent<Animation>();
		animation.clips = clips;
		return animation;
	}

	static string FindAssets()
	{
		for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			if (Directory.Exists(Path.Combine(dir.FullName, "Assets")))
				return Path.Combine(dir.FullName, "Assets");
		return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
	}

	// A start in the same process (the tests) begins with the game's static fields as a new process has them; the
	// build's own settings (GeneratedBuild) stay as the build has them.
	static void ResetStatics(Assembly game)
	{
		foreach (Type type in game.GetTypes())
		{
			if (type.ContainsGenericParameters || type == typeof(GeneratedBuild))
				continue;
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly)
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (type.TypeInitializer != null)
				RunTypeInitializer(type);
		}
	}

	// Reflection runs a type initializer only once per process, so a call to it is emitted to run it again.
	static void RunTypeInitializer(Type type)
	{
		DynamicMethod method = new DynamicMethod("cctor", null, Type.EmptyTypes, type.Module, true);
		ILGenerator il = method.GetILGenerator();
		il.Emit(OpCodes.Call, type.TypeInitializer);
		il.Emit(OpCodes.Ret);
		method.Invoke(null, null);
	}
}
