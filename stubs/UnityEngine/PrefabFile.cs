// Stand-in for the Unity engine's prefab assets: builds a prefab from the project's plain-text prefab file, for running the game's scripts outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// A prefab file ("*.prefab") holds one object per line: its path below the prefab ("." is the prefab itself),
	/// then after ":" the component types on it. Lines indented below it set a field or property of one of those
	/// components, "name = value" ("Type.name = value" where two have the name; "active = false" starts the object
	/// inactive). A value is a path below the prefab (for a GameObject, Transform or component: the object there or
	/// its component of that type), a list "[a, b]", a handler "path/Type.Method" for an event list ("Type.Method" on
	/// the prefab itself), or a number, bool, enum name or text. "#" starts a comment line.
	/// </summary>
	internal static class PrefabFile
	{
		private const BindingFlags k_members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		private static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

		/// <summary>The prefab files under folder, by their path without the extension, in lower case.</summary>
		internal static Dictionary<string, string> Index(string folder)
		{
			Dictionary<string, string> files = new Dictionary<string, string>();
			if (Directory.Exists(folder))
			{
				foreach (string file in Directory.GetFiles(folder, "*.prefab", SearchOption.AllDirectories))
				{
					string key = Path.GetRelativePath(folder, file).Replace('\\', '/');
					files[key.Substring(0, key.Length - ".prefab".Length).ToLowerInvariant()] = file;
				}
			}
			return files;
		}

		/// <summary>The prefab asset (out of the scene, so its scripts do not run) that text describes.</summary>
		internal static GameObject Build(string name, string text)
		{
			GameObject root = new GameObject(name, true);
			List<KeyValuePair<GameObject, string>> settings = new List<KeyValuePair<GameObject, string>>();
			GameObject current = null;
			foreach (string rawLine in text.Split('\n'))
			{
				string line = rawLine.TrimEnd('\r');
				if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
				{
					continue;
				}
				if (char.IsWhiteSpace(line[0]))
				{
					settings.Add(new KeyValuePair<GameObject, string>(current, line.Trim()));
					continue;
				}
				int colon = line.IndexOf(':');
				current = Child(root, (colon < 0 ? line : line.Substring(0, colon)).Trim(), true);
				if (colon >= 0)
				{
					foreach (string typeName in line.Substring(colon + 1).Split(' ', StringSplitOptions.RemoveEmptyEntries))
					{
						Component component = (Component)Activator.CreateInstance(FindType(typeName), true);
						current.AttachComponent(component);
					}
				}
			}
			foreach (KeyValuePair<GameObject, string> setting in settings)
			{
				Set(root, setting.Key, setting.Value);
			}
			return root;
		}

		private static GameObject Child(GameObject root, string path, bool create)
		{
			GameObject current = root;
			if (path == ".")
			{
				return root;
			}
			foreach (string part in path.Split('/'))
			{
				Transform child = current.transform.Find(part);
				if (child == null)
				{
					if (!create)
					{
						throw new ArgumentException("prefab " + root.name + ": no object " + path);
					}
					child = new GameObject(part, true).transform;
					child.parent = current.transform;
				}
				current = child.gameObject;
			}
			return current;
		}

		private static Type FindType(string name)
		{
			Type type;
			if (!s_types.TryGetValue(name, out type))
			{
				foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					// The engine's, the game's and its host's types: the assemblies built on this one.
					if (assembly != typeof(PrefabFile).Assembly && Array.Find(assembly.GetReferencedAssemblies(), a => a.Name == typeof(PrefabFile).Assembly.GetName().Name) == null)
					{
						continue;
					}
					foreach (Type candidate in assembly.GetTypes())
					{
						if (candidate.FullName == name || (candidate.Name == name && !candidate.IsNested))
						{
							type = candidate;
						}
					}
				}
				if (type == null)
				{
					throw new ArgumentException("prefab: no type " + name);
				}
				s_types[name] = type;
			}
			return type;
		}

		private static void Set(GameObject root, GameObject gameObject, string setting)
		{
			int equals = setting.IndexOf('=');
			string name = setting.Substring(0, equals).Trim();
			string value = setting.Substring(equals + 1).Trim();
			if (name == "active")
			{
				gameObject.m_activeSelf = bool.Parse(value);
				return;
			}
			string typeName = null;
			if (name.Contains("."))
			{
				typeName = name.Substring(0, name.LastIndexOf('.'));
				name = name.Substring(typeName.Length + 1);
			}
			foreach (Component component in gameObject.m_components)
			{
				if (typeName != null && component.GetType() != FindType(typeName))
				{
					continue;
				}
				for (Type type = component.GetType(); type != null; type = type.BaseType)
				{
					FieldInfo field = type.GetField(name, k_members | BindingFlags.DeclaredOnly);
					if (field != null)
					{
						field.SetValue(component, Value(root, field.FieldType, value));
						return;
					}
					PropertyInfo property = type.GetProperty(name, k_members | BindingFlags.DeclaredOnly);
					if (property != null && property.CanWrite)
					{
						property.SetValue(component, Value(root, property.PropertyType, value));
						return;
					}
				}
			}
			throw new ArgumentException("prefab " + root.name + ": no field " + setting + " on " + gameObject.name);
		}

		private static object Value(GameObject root, Type type, string value)
		{
			Type element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
			if (element != null)
			{
				string list = value.StartsWith("[") ? value.Substring(1, value.Length - 2) : value;
				string[] items = list.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
				IList result = type.IsArray ? (IList)Array.CreateInstance(element, items.Length) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < items.Length; i++)
				{
					object item = Value(root, element, items[i]);
					if (type.IsArray)
					{
						result[i] = item;
					}
					else
					{
						result.Add(item);
					}
				}
				return result;
			}
			if (type == typeof(EventDelegate))
			{
				int slash = value.LastIndexOf('/');
				GameObject target = slash < 0 ? root : Child(root, value.Substring(0, slash), false);
				string handler = value.Substring(slash + 1);
				int dot = handler.LastIndexOf('.');
				Component component = target.GetComponent(FindType(handler.Substring(0, dot)));
				if (ReferenceEquals(component, null) || component.GetType().GetMethod(handler.Substring(dot + 1), k_members, Type.EmptyTypes) == null)
				{
					throw new ArgumentException("prefab " + root.name + ": no handler " + value);
				}
				return new EventDelegate((MonoBehaviour)component, handler.Substring(dot + 1));
			}
			if (type == typeof(GameObject))
			{
				return Child(root, value, false);
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				Component component = Child(root, value, false).GetComponent(type);
				if (ReferenceEquals(component, null))
				{
					throw new ArgumentException("prefab " + root.name + ": no " + type.Name + " on " + value);
				}
				return component;
			}
			if (type.IsEnum)
			{
				return Enum.Parse(type, value);
			}
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
	}
}
