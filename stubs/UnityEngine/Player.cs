// Stand-in for Unity (UnityEngine), not Unity's own code: what the player gives the project, that is time, screen,
// this machine, the log, PlayerPrefs kept in a file between runs, and the assets of the Resources folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace UnityEngine
{
	// the start runs a fixed 60 frames a second
	public static class Time
	{
		public static float deltaTime
		{
			get { return 1f / 60f; }
		}
	}

	public struct Resolution
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
		public int refreshRate { get; internal set; }
	}

	public static class Screen
	{
		public static int width
		{
			// Fixed at 1280 by 720, where Unity gives the player window's actual size.
			get { return 1280; }
		}

		public static int height
		{
			get { return 720; }
		}

		public static bool lockCursor { get; set; }
		public static bool showCursor { get; set; } = true;

		public static Resolution[] resolutions
		{
			get { return new Resolution[] { new Resolution { width = width, height = height, refreshRate = 60 } }; }
		}
	}

	// this machine where .NET knows it; there is no graphics device
	public static class SystemInfo
	{
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static string processorType { get { return RuntimeInformation.ProcessArchitecture.ToString(); } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
		public static int graphicsMemorySize { get { return 0; } }
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static string graphicsDeviceVendor { get { return string.Empty; } }
		public static int graphicsDeviceID { get { return 0; } }
		public static int graphicsDeviceVendorID { get { return 0; } }
		public static string graphicsDeviceVersion { get { return string.Empty; } }
		public static int graphicsShaderLevel { get { return 0; } }
		public static int graphicsPixelFillrate { get { return 0; } }
		public static bool supportsShadows { get { return false; } }
		public static bool supportsRenderTextures { get { return false; } }
		public static bool supportsImageEffects { get { return false; } }
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
		public static string deviceModel { get { return RuntimeInformation.OSArchitecture.ToString(); } }
	}

	public enum RuntimePlatform
	{
		LinuxPlayer,
		Android
	}

	public static class Application
	{
		internal static bool quitting;

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.LinuxPlayer; }
		}

		public static void Quit()
		{
			// Only raises the flag that the host's input loop checks; Unity's player closes the
			// application when Quit is called.
			quitting = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	// read from the file at first use and written when the player quits, as Unity does;
	// the file is playerprefs.json beside the program, or the one that PLAYERPREFS names
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store;

		static string file
		{
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? Path.Combine(AppContext.BaseDirectory, "playerprefs.json"); }
		}

		static Store prefs
		{
			get { return store ?? (store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store()); }
		}

		internal static void Save()
		{
			if (store != null)
			{
				File.WriteAllText(file, JsonSerializer.Serialize(store));
			}
		}

		public static void DeleteKey(string key)
		{
			prefs.ints.Remove(key);
			prefs.floats.Remove(key);
			prefs.strings.Remove(key);
		}

		public static void SetInt(string key, int value)
		{
			DeleteKey(key);
			prefs.ints[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			DeleteKey(key);
			prefs.floats[key] = value;
		}

		public static void SetString(string key, string value)
		{
			DeleteKey(key);
			prefs.strings[key] = value;
		}

		public static int GetInt(string key)
		{
			int v;
			return prefs.ints.TryGetValue(key, out v) ? v : 0;
		}

		public static float GetFloat(string key)
		{
			float v;
			return prefs.floats.TryGetValue(key, out v) ? v : 0f;
		}

		public static string GetString(string key)
		{
			string v;
			return prefs.strings.TryGetValue(key, out v) ? v : string.Empty;
		}

		public static void DeleteAll()
		{
			store = new Store();
		}
	}

	// the Resources folder beside the program: a path without its extension, the same object for the same path
	public static class Resources
	{
		static Dictionary<string, string> files;
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = Asset(path);
			Font font = asset as Font;
			if (font != null && systemTypeInstance == typeof(Material))
			{
				return font.material;
			}
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		/// <summary>
		/// Does nothing here, while Unity frees the assets nothing references; assets stay in the
		/// loaded cache for the whole run.
		/// </summary>
		public static void UnloadUnusedAssets()
		{
		}

		static Object Asset(string path)
		{
			if (files == null)
			{
				files = new Dictionary<string, string>();
				string root = Path.Combine(AppContext.BaseDirectory, "Resources");
				foreach (string f in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
				{
					files[Path.ChangeExtension(Path.GetRelativePath(root, f), null).Replace('\\', '/')] = f;
				}
			}
			Object asset;
			if (!loaded.TryGetValue(path, out asset))
			{
				string file;
				asset = files.TryGetValue(path, out file) ? Read(file) : null;
				if (asset != null)
				{
					asset.name = path;
				}
				loaded[path] = asset;
			}
			return asset;
		}

		static Object Read(string file)
		{
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".txt":
					return new TextAsset { text = File.ReadAllText(file) };
				case ".png":
					// the size from the PNG header
					byte[] h = File.ReadAllBytes(file);
					return new Texture2D(h[16] << 24 | h[17] << 16 | h[18] << 8 | h[19], h[20] << 24 | h[21] << 16 | h[22] << 8 | h[23]);
				case ".ttf":
					return new Font();
				case ".wav":
					return new AudioClip();
				case ".prefab":
					// The prefab here is an empty object with only its transform, where Unity
					// loads the prefab's saved components and children.
					return new GameObject(false);
			}
			return null;
		}
	}
}
