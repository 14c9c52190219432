// Stand-in for the Unity engine (headless): textures, shaders, gizmos and asset loading.
using System;
using System.Collections;
using System.IO;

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
		public static Object Load(string path)
		{
			return null;
		}

		public static void UnloadUnusedAssets()
		{
		}
	}

	public sealed class AssetBundle : Object
	{
		public Object mainAsset { get; private set; }

		public Object[] LoadAll()
		{
			return new Object[0];
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}

	// Reads file:// URLs; there is no network here, so any other URL ends in an error.
	public sealed class WWW : IDisposable
	{
		public string url { get; private set; }
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public AssetBundle assetBundle { get { return null; } }
		public Texture2D texture { get { return new Texture2D(1, 1); } }
		public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }

		public WWW(string url)
		{
			this.url = url;
			string path = url.StartsWith("file://") ? url.Substring(7) : null;
			if (path != null && File.Exists(path))
				bytes = File.ReadAllBytes(path);
			else
				error = path != null ? "Couldn't open file " + path : "Could not resolve host: no network";
		}

		public WWW(string url, byte[] postData, Hashtable headers) : this(url)
		{
		}

		public void Dispose()
		{
		}
	}
}
