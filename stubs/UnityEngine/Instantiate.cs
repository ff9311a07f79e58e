// Stand-in for UnityEngine.Object.Instantiate's copying (Unity engine), for running the game's scripts outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Copies an object and its whole child hierarchy with every component. Field values that point into the copied
	/// hierarchy are pointed at the copies; arrays, lists and [Serializable] classes of the project are copied the
	/// same way; other references are shared; [NonSerialized] fields keep the new object's values. The copy is a scene object.
	/// </summary>
	internal static class Instantiation
	{
		private const BindingFlags k_fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Copy(Object original, Vector3? position, Quaternion? rotation)
		{
			if (ReferenceEquals(original, null) || original.m_destroyed)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject sourceRoot = EngineHost.GameObjectOf(original);
			if (ReferenceEquals(sourceRoot, null))
			{
				Object plainCopy = (Object)CopyFields(original, original.GetType(), new Dictionary<object, object>(ReferenceEqualityComparer.Instance), false);
				plainCopy.name = original.name + "(Clone)";
				return plainCopy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> components = new List<KeyValuePair<Component, Component>>();
			GameObject copyRoot = CopyHierarchy(sourceRoot, null, map, components);
			foreach (KeyValuePair<Component, Component> pair in components)
			{
				CopyComponentFields(pair.Key, pair.Value, map);
			}
			Transform source = sourceRoot.m_transform;
			copyRoot.m_transform.localPosition = position ?? source.position;
			copyRoot.m_transform.localRotation = rotation ?? source.rotation;
			copyRoot.m_transform.localScale = source.localScale;
			copyRoot.name = sourceRoot.name + "(Clone)";
			if (copyRoot.activeInHierarchy)
			{
				foreach (GameObject gameObject in EngineHost.Hierarchy(copyRoot))
				{
					foreach (Component component in gameObject.m_components.ToArray())
					{
						if (component is MonoBehaviour && gameObject.activeInHierarchy)
						{
							EngineHost.Activate((MonoBehaviour)component);
						}
					}
				}
			}
			return (Object)map[original];
		}

		private static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> components)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.m_activeSelf = source.m_activeSelf;
			map[source] = copy;
			map[source.m_transform] = copy.m_transform;
			copy.m_transform.m_parent = parent;
			if (!ReferenceEquals(parent, null))
			{
				parent.m_children.Add(copy.m_transform);
			}
			copy.m_transform.localPosition = source.m_transform.localPosition;
			copy.m_transform.localRotation = source.m_transform.localRotation;
			copy.m_transform.localScale = source.m_transform.localScale;
			foreach (Component component in source.m_components)
			{
				if (component is Transform || component.m_destroyed)
				{
					continue;
				}
				Component componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
				if (component is Behaviour)
				{
					((Behaviour)componentCopy).m_enabled = ((Behaviour)component).m_enabled;
				}
				copy.AttachComponent(componentCopy);
				map[component] = componentCopy;
				components.Add(new KeyValuePair<Component, Component>(component, componentCopy));
			}
			foreach (Transform child in source.m_transform.m_children)
			{
				CopyHierarchy(child.m_gameObject, copy.m_transform, map, components);
			}
			return copy;
		}

		/// <summary>Copies the fields declared below the engine's own base classes, except [NonSerialized] ones.</summary>
		private static void CopyComponentFields(Component source, Component copy, Dictionary<object, object> map)
		{
			for (Type type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(k_fields))
				{
					// Private fields are copied here too, unlike Unity, which copies a private
					// field only when it is marked [SerializeField].
					if (!field.IsDefined(typeof(NonSerializedAttribute), false))
					{
						field.SetValue(copy, Remap(field.GetValue(source), map));
					}
				}
			}
		}

		private static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null)
			{
				return null;
			}
			object copy;
			if (map.TryGetValue(value, out copy))
			{
				return copy;
			}
			Type type = value.GetType();
			if (value is Object || type.IsValueType || value is string || value is Delegate)
			{
				return value;
			}
			if (value is Array)
			{
				Array array = (Array)value;
				Array arrayCopy = (Array)array.Clone();
				map[value] = arrayCopy;
				if (array.Rank == 1 && !type.GetElementType().IsValueType)
				{
					for (int i = 0; i < array.Length; i++)
					{
						arrayCopy.SetValue(Remap(array.GetValue(i), map), i);
					}
				}
				return arrayCopy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)value;
				IList listCopy = (IList)Activator.CreateInstance(type, list.Count);
				map[value] = listCopy;
				foreach (object item in list)
				{
					listCopy.Add(Remap(item, map));
				}
				return listCopy;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && !(type.Namespace ?? string.Empty).StartsWith("System"))
			{
				return CopyFields(value, type, map, true);
			}
			return value;
		}

		/// <summary>A new object of the type with every field copied (remapped when remap is set).</summary>
		private static object CopyFields(object source, Type type, Dictionary<object, object> map, bool remap)
		{
			object copy = RuntimeHelpers.GetUninitializedObject(type);
			map[source] = copy;
			for (Type t = type; t != null; t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(k_fields))
				{
					object value = field.GetValue(source);
					field.SetValue(copy, remap ? Remap(value, map) : value);
				}
			}
			return copy;
		}
	}
}
