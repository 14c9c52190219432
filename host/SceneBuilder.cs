// Builds, in code, the objects that the game's first scene and its prefabs hold; the host and the tests both use it.
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;

public static class SceneBuilder
{
	public static void Build(string saveFolder)
	{
		ResetStatics(typeof(GeneratedBuild).Assembly);
		Directory.CreateDirectory(saveFolder);
		Runtime.persistentDataPath = saveFolder;
		Runtime.dataPath = FindAssets();
		Runtime.BeginScene();
		Runtime.EndScene();
	}

	static string FindAssets()
	{
		for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			if (Directory.Exists(Path.Combine(dir.FullName, "Assets")))
				return Path.Combine(dir.FullName, "Assets");
		return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
	}

	// A start in the same process (the tests) begins with the game's static fields as a new process has them.
	static void ResetStatics(Assembly game)
	{
		foreach (Type type in game.GetTypes())
		{
			if (type.ContainsGenericParameters)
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
