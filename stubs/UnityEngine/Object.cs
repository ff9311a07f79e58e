// Stand-in for UnityEngine.Object (Unity engine), for running the game's scripts outside Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Base of engine objects. A destroyed object compares equal to null and converts to false, like Unity's.
	/// </summary>
	public class Object
	{
		private string m_name = string.Empty;
		internal bool m_destroyed;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public static Object Instantiate(Object original)
		{
			return Instantiation.Copy(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Instantiation.Copy(original, position, rotation);
		}

		/// <summary>Destroys the object at the end of the current frame.</summary>
		public static void Destroy(Object obj)
		{
			EngineHost.QueueDestroy(obj);
		}

		/// <summary>Keeps the root object carrying obj alive across Application.LoadLevel.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject gameObject = EngineHost.GameObjectOf(target);
			if (!ReferenceEquals(gameObject, null))
			{
				gameObject.transform.root.gameObject.m_dontDestroyOnLoad = true;
			}
		}

		/// <summary>The first object of the type on an active scene object, or null.</summary>
		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject gameObject in EngineHost.SceneObjects())
			{
				if (!gameObject.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(gameObject))
				{
					found.Add(gameObject);
				}
				foreach (Component component in gameObject.m_components)
				{
					if (type.IsInstanceOfType(component))
					{
						found.Add(component);
					}
				}
			}
			return found.ToArray();
		}

		private static bool IsNull(Object obj)
		{
			return ReferenceEquals(obj, null) || obj.m_destroyed;
		}

		public static implicit operator bool(Object obj)
		{
			return !IsNull(obj);
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) && IsNull(b))
			{
				return true;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			Object otherObject = other as Object;
			if (other != null && ReferenceEquals(otherObject, null))
			{
				return false;
			}
			return this == otherObject;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return m_destroyed ? "null" : name + " (" + GetType().FullName + ")";
		}
	}
}
