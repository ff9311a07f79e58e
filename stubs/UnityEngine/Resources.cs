// Stand-in for UnityEngine.Resources, AssetBundle and AsyncOperation (Unity engine), for running the game's scripts outside Unity.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// No engine assets exist here: a load gives a blank placeholder asset named after the last part of the path,
	/// the same object each time for the same path.
	/// </summary>
	public static class Resources
	{
		private static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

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
			return Placeholder("resources:" + path, path, systemTypeInstance);
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}

		/// <summary>
		/// A GameObject for GameObject/Object; the component of a blank asset GameObject for a component type; else a
		/// blank instance of the type.
		/// </summary>
		internal static Object Placeholder(string key, string path, Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			bool isComponent = typeof(Component).IsAssignableFrom(type);
			if (type == typeof(Object) || type == typeof(GameObject) || isComponent)
			{
				Object asset;
				if (!s_assets.TryGetValue(key, out asset))
				{
					asset = new GameObject(name, true);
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

	/// <summary>A bundle file: loads from it give placeholder assets as Resources does.</summary>
	public class AssetBundle : Object
	{
		private bool m_unloaded;

		/// <summary>Null when the file does not exist.</summary>
		public static AssetBundle CreateFromFile(string path)
		{
			if (!File.Exists(path))
			{
				return null;
			}
			AssetBundle bundle = new AssetBundle();
			bundle.name = Path.GetFileNameWithoutExtension(path);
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
			return Resources.Placeholder("bundle:" + this.name + ":" + name, name, type);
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
