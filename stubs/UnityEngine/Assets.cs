// Stand-in for the Unity engine (headless): textures, shaders, gizmos and asset loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public sealed class Shader : Object
	{
		public static int globalMaximumLOD { get; set; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawIcon(Vector3 center, string name)
		{
		}
	}

	public static class Resources
	{
		// Reads the asset file of that name (or that name and an extension) in a Resources folder under Assets/.
		public static Object Load(string path)
		{
			if (!Directory.Exists(Application.dataPath))
				return null;
			foreach (string dir in Directory.GetDirectories(Application.dataPath, "*", SearchOption.AllDirectories))
			{
				if (!string.Equals(Path.GetFileName(dir), "Resources", StringComparison.OrdinalIgnoreCase))
					continue;
				string file = Path.Combine(dir, path);
				if (!File.Exists(file))
					file = Array.Find(Directory.GetFiles(Path.GetDirectoryName(file)), f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
				if (file != null)
					return AssetFile.Read(JObject.Parse(File.ReadAllText(file)));
			}
			return null;
		}

		/// <summary>
		/// Does nothing here, unlike Unity, which frees assets nothing references.
		/// </summary>
		public static void UnloadUnusedAssets()
		{
		}
	}

	// The stand-in's bundle format: {"mainAsset": name, "assets": [asset, ...]}, each asset as AssetFile reads it.
	public sealed class AssetBundle : Object
	{
		readonly Object[] assets;

		public Object mainAsset { get; private set; }

		internal AssetBundle(JObject bundle)
		{
			assets = bundle["assets"].Select(a => AssetFile.Read((JObject)a)).ToArray();
			mainAsset = Array.Find(assets, a => a.name == (string)bundle["mainAsset"]);
		}

		public Object[] LoadAll()
		{
			return (Object[])assets.Clone();
		}

		/// <summary>
		/// The argument is ignored here; Unity, given true, also destroys the objects loaded from
		/// the bundle.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			destroyed = true;
		}
	}

	// An asset file: {"name": ..., "class": the class name, "fields": its serialised fields}, read as the engine
	// deserialises an object: public and [SerializeField] fields only.
	static class AssetFile
	{
		class FieldsOnly : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				return Cloner.SerializedFields(objectType).ConvertAll(f => (MemberInfo)f);
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				property.Readable = property.Writable = true;
				return property;
			}
		}

		static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings { ContractResolver = new FieldsOnly() });

		public static Object Read(JObject asset)
		{
			string className = (string)asset["class"];
			Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
			if (type == null)
			{
				Debug.LogError("The class named " + className + " is missing");
				return null;
			}
			Object obj = (Object)Activator.CreateInstance(type, true);
			if (asset["fields"] != null)
				serializer.Populate(asset["fields"].CreateReader(), obj);
			obj.name = (string)asset["name"] ?? "";
			return obj;
		}
	}

	// Reads file:// URLs; there is no network here, so any other URL ends in an error.
	public sealed class WWW : IDisposable
	{
		AssetBundle bundle;
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		/// <summary>
		/// Always true, as the constructor reads the file at once; Unity's WWW loads in the
		/// background.
		/// </summary>
		public bool isDone { get { return true; } }
		public AssetBundle assetBundle
		{
			get
			{
				try
				{
					if (bundle == null && bytes != null)
						bundle = new AssetBundle(JObject.Parse(text));
					return bundle;
				}
				catch (JsonException)
				{
					return null;
				}
			}
		}
		/// <summary>
		/// A fresh 1x1 texture on each read, unlike Unity, which decodes the downloaded image.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(1, 1); } }
		public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }

		public WWW(string url)
		{
			string path = url.StartsWith("file://") ? url.Substring(7) : null;
			if (path != null && File.Exists(path))
				bytes = File.ReadAllBytes(path);
			else
				error = path != null ? "Couldn't open file " + path : "Could not resolve host: no network";
		}

		/// <summary>
		/// Post data and headers are ignored, unlike Unity, which sends a POST.
		/// </summary>
		public WWW(string url, byte[] postData, Hashtable headers) : this(url)
		{
		}

		public void Dispose()
		{
		}
	}
}
