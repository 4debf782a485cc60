// Stand-in for UnityEngine.Resources, TextAsset and the art assets Sprite, AudioClip and Font (Unity engine, not available here): text files from the Resources folder beside the game, prefabs built from the class the path names, blank art placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		// The Resources folder beside the game assembly, where the build copies src/Resources.
		static string Root
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		// A file → TextAsset; a GameObject/component → the prefab; art → a placeholder; null where nothing fits.
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = FindFile(path);
			if (file != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				return Cached("text:" + path, () => new TextAsset(Name(path), File.ReadAllBytes(file)));
			if (systemTypeInstance == typeof(TextAsset))
				return null;
			if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
				return Cached("prefab:" + path, () => Prefab(path));
			if (typeof(Component).IsAssignableFrom(systemTypeInstance))
				return Engine.GetComponent((GameObject)Cached("prefab:" + path, () => Prefab(path)), systemTypeInstance);
			if (typeof(Object).IsAssignableFrom(systemTypeInstance) && !systemTypeInstance.IsAbstract)
			{
				return Cached(systemTypeInstance.Name + ":" + path, () =>
				{
					Object art = (Object)Activator.CreateInstance(systemTypeInstance, true);
					art.name = Name(path);
					return art;
				});
			}
			return null;
		}

		// One asset of that type for each file under the folder (and below it).
		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> found = new List<T>();
			string dir = Path.Combine(Root, path);
			if (Directory.Exists(dir))
			{
				List<string> files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
				files.Sort(StringComparer.Ordinal);
				foreach (string f in files)
				{
					if (f.EndsWith(".meta"))
						continue;
					string relative = Path.GetRelativePath(Root, f).Replace('\\', '/');
					string assetPath = relative.Substring(0, relative.Length - Path.GetExtension(relative).Length);
					T asset = Load(assetPath, typeof(T)) as T;
					if (asset != null)
						found.Add(asset);
				}
			}
			return found.ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.done = true;
			op.progressValue = 1f;
			return op;
		}

		internal static void ClearCache()
		{
			cache.Clear();
		}

		static Object Cached(string key, Func<Object> make)
		{
			Object asset;
			if (!cache.TryGetValue(key, out asset) || !Object.Alive(asset))
			{
				asset = make();
				cache[key] = asset;
			}
			return asset;
		}

		static string Name(string path)
		{
			int slash = path.LastIndexOf('/');
			return slash < 0 ? path : path.Substring(slash + 1);
		}

		static string FindFile(string path)
		{
			string full = Path.Combine(Root, path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir))
				return null;
			string name = Path.GetFileName(full);
			foreach (string f in Directory.GetFiles(dir))
			{
				if (Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta"))
					return f;
			}
			return null;
		}

		// The prefab asset: an object carrying the component whose class has the path's last name (filled), not in the scene.
		static GameObject Prefab(string path)
		{
			GameObject g = new GameObject(Name(path), null, true);
			g.fromPrefab = true;
			Type type = Engine.FindComponentType(Name(path));
			if (type != null)
				Engine.Fill(Engine.Attach(g, type), new List<GameObject> { g }, 0);
			return g;
		}
	}

	public class TextAsset : Object
	{
		byte[] data;

		public TextAsset()
		{
			data = new byte[0];
		}

		internal TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			data = bytes;
		}

		public string text
		{
			get
			{
				int bom = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, bom, data.Length - bom);
			}
		}
	}

	// Art: blank placeholders named by their path (nothing is drawn here).
	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
		public float length
		{
			get { return 0f; }
		}
	}

	public class Font : Object
	{
	}
}
