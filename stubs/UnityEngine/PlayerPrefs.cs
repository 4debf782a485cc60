// Stand-in for UnityEngine.PlayerPrefs (Unity engine, not available here): typed values kept in a JSON file under Application.persistentDataPath, read on first use and written on each change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static readonly JsonSerializerOptions options = new JsonSerializerOptions { WriteIndented = true, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
		static Store store;
		static string storePath;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		// Read on first use, and again when the data path setting has changed.
		static Store Data
		{
			get
			{
				string path = FilePath;
				if (store == null || storePath != path)
				{
					storePath = path;
					store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path), options) : null;
					if (store == null)
						store = new Store();
				}
				return store;
			}
		}

		/// <summary>
		/// Each Set method calls this right away, so every change is written to the file at once,
		/// unlike Unity, which keeps changes in memory until Save is called or the application
		/// quits.
		/// </summary>
		internal static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, options));
		}

		static void Remove(string key)
		{
			Data.ints.Remove(key);
			Data.floats.Remove(key);
			Data.strings.Remove(key);
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Data.ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Remove(key);
			Data.ints[key] = value;
			Save();
		}

		public static float GetFloat(string key, float defaultValue)
		{
			float value;
			return Data.floats.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Remove(key);
			Data.floats[key] = value;
			Save();
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return Data.strings.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Remove(key);
			Data.strings[key] = value;
			Save();
		}

		public static bool HasKey(string key)
		{
			return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
		}

		internal static void Unload()
		{
			store = null;
		}
	}
}
