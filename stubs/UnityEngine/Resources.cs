// Stand-in for UnityEngine.Resources, AssetBundle and AsyncOperation (Unity engine), for running the game's scripts outside Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	/// <summary>
	/// A load gives the prefab of the project's prefab file at the path under "Resources" beside the program (the
	/// case of the path does not matter, as in Unity); for any other asset (art is not here), a blank placeholder
	/// named after the last part of the path. The same object each time for the same path.
	/// </summary>
	public static class Resources
	{
		private static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();
		private static Dictionary<string, string> s_prefabFiles;

		public static Object Load(string path)
		{
			return Load(path, typeof(GameObject));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (s_prefabFiles == null)
			{
				s_prefabFiles = PrefabFile.Index(Path.Combine(AppContext.BaseDirectory, "Resources"));
			}
			string file;
			s_prefabFiles.TryGetValue(path.ToLowerInvariant(), out file);
			return Placeholder("resources:" + path, path, systemTypeInstance, file == null ? null : File.ReadAllText(file));
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}

		/// <summary>
		/// A GameObject for GameObject/Object (built from prefabText when there is one); the component of that
		/// GameObject for a component type; else a blank instance of the type.
		/// </summary>
		internal static Object Placeholder(string key, string path, Type type, string prefabText)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			bool isComponent = typeof(Component).IsAssignableFrom(type);
			if (type == typeof(Object) || type == typeof(GameObject) || isComponent)
			{
				Object asset;
				if (!s_assets.TryGetValue(key, out asset))
				{
					asset = prefabText == null ? new GameObject(name, true) : PrefabFile.Build(name, prefabText);
					s_assets[key] = asset;
				}
				GameObject gameObject = (GameObject)asset;
				if (!isComponent)
				{
					return gameObject;
				}
				Component component = gameObject.GetComponent(type);
				if (ReferenceEquals(component, null))
				{
					component = (Component)Activator.CreateInstance(type, true);
					gameObject.AttachComponent(component);
				}
				return component;
			}
			string typedKey = key + ":" + type.FullName;
			Object typed;
			if (!s_assets.TryGetValue(typedKey, out typed))
			{
				typed = (Object)Activator.CreateInstance(type, true);
				typed.name = name;
				s_assets[typedKey] = typed;
			}
			return typed;
		}

		internal static void Reset()
		{
			s_assets.Clear();
		}
	}

	/// <summary>
	/// A content package's bundle file: here a zip of the package's prefab files (the server stand-in makes it from
	/// the package's folder). Loads give its prefabs, and placeholders for the rest, as Resources does.
	/// </summary>
	public class AssetBundle : Object
	{
		private bool m_unloaded;
		private readonly Dictionary<string, string> m_prefabs = new Dictionary<string, string>();

		/// <summary>Null when the file does not exist; a file that is not a zip holds no prefab.</summary>
		public static AssetBundle CreateFromFile(string path)
		{
			if (!File.Exists(path))
			{
				return null;
			}
			AssetBundle bundle = new AssetBundle();
			bundle.name = Path.GetFileNameWithoutExtension(path);
			try
			{
				using (ZipArchive zip = ZipFile.OpenRead(path))
				{
					foreach (ZipArchiveEntry entry in zip.Entries)
					{
						if (entry.FullName.EndsWith(".prefab"))
						{
							using (StreamReader reader = new StreamReader(entry.Open()))
							{
								bundle.m_prefabs[entry.FullName.Substring(0, entry.FullName.Length - ".prefab".Length).ToLowerInvariant()] = reader.ReadToEnd();
							}
						}
					}
				}
			}
			catch (InvalidDataException)
			{
				Debug.LogError("AssetBundle '" + path + "' is not a bundle.");
			}
			return bundle;
		}

		public Object Load(string name)
		{
			return Load(name, typeof(Object));
		}

		public Object Load(string name, Type type)
		{
			if (m_unloaded)
			{
				Debug.LogError("AssetBundle '" + this.name + "' is unloaded.");
				return null;
			}
			string prefab;
			m_prefabs.TryGetValue(name.ToLowerInvariant(), out prefab);
			return Resources.Placeholder("bundle:" + this.name + ":" + name, name, type, prefab);
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			m_unloaded = true;
		}
	}

	/// <summary>An asynchronous engine operation; here always already done.</summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
	}
}
