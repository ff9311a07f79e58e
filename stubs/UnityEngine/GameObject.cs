// Stand-in for UnityEngine.GameObject (Unity engine), for running the game's scripts outside Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal readonly Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_isAsset;
		internal bool m_dontDestroyOnLoad;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		/// <summary>Asset objects (loads) stay out of the scene: no messages, not found by Find.</summary>
		internal GameObject(string name, bool isAsset)
		{
			this.name = name;
			m_isAsset = isAsset;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (!isAsset)
			{
				EngineHost.RegisterSceneObject(this);
			}
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }

		/// <summary>
		/// Any string is accepted as a tag in this stub; Unity throws a UnityException when the tag
		/// is not defined in the project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public bool CompareTag(string tag) { return this.tag == tag; }

		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = m_transform.m_parent;
				return m_activeSelf && (ReferenceEquals(parent, null) || parent.m_gameObject.activeInHierarchy);
			}
		}

		/// <summary>Activating runs Awake (first time) and OnEnable; deactivating runs OnDisable and stops coroutines.</summary>
		public void SetActive(bool value)
		{
			if (m_activeSelf == value || m_destroyed)
			{
				return;
			}
			EngineHost.ChangeActivation(this, () => m_activeSelf = value);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component component = (Component)Activator.CreateInstance(componentType, true);
			AttachComponent(component);
			if (component is MonoBehaviour && activeInHierarchy)
			{
				EngineHost.Activate((MonoBehaviour)component);
			}
			return component;
		}

		internal void AttachComponent(Component component)
		{
			component.m_gameObject = this;
			m_components.Add(component);
			if (component is MonoBehaviour && !m_isAsset)
			{
				EngineHost.RegisterBehaviour((MonoBehaviour)component);
			}
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component component in m_components)
			{
				if (type.IsInstanceOfType(component) && !component.m_destroyed)
				{
					return component;
				}
			}
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component component in m_components)
			{
				if (component is T && !component.m_destroyed)
				{
					found.Add((T)component);
				}
			}
			return found.ToArray();
		}

		/// <summary>This object and its children, depth first; inactive objects are skipped.</summary>
		internal void CollectInChildren<T>(List<T> found, bool firstOnly) where T : Component
		{
			if (!activeInHierarchy)
			{
				return;
			}
			foreach (Component component in m_components)
			{
				if (component is T && !component.m_destroyed)
				{
					found.Add((T)component);
					if (firstOnly)
					{
						return;
					}
				}
			}
			foreach (Transform child in m_transform.m_children)
			{
				child.m_gameObject.CollectInChildren(found, firstOnly);
				if (firstOnly && found.Count > 0)
				{
					return;
				}
			}
		}

		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public void SendMessage(string methodName)
		{
			Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		/// <summary>The first active object with the name, or at the "a/b" path of names from a root object.</summary>
		public static GameObject Find(string name)
		{
			bool rooted = name.Contains("/");
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject gameObject in EngineHost.SceneObjects())
			{
				if (gameObject.activeInHierarchy && MatchesPath(gameObject.m_transform, path, rooted))
				{
					return gameObject;
				}
			}
			return null;
		}

		private static bool MatchesPath(Transform transform, string[] path, bool rooted)
		{
			for (int i = path.Length - 1; i >= 0; i--)
			{
				if (ReferenceEquals(transform, null) || transform.m_gameObject.name != path[i])
				{
					return false;
				}
				transform = transform.m_parent;
			}
			return !rooted || ReferenceEquals(transform, null);
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws a
		/// UnityException for it.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject gameObject in EngineHost.SceneObjects())
			{
				if (gameObject.activeInHierarchy && gameObject.tag == tag)
				{
					return gameObject;
				}
			}
			return null;
		}

		/// <summary>
		/// An undefined tag gives an empty array in this stub, unlike Unity, which throws a
		/// UnityException.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return EngineHost.SceneObjects().FindAll(gameObject => gameObject.activeInHierarchy && gameObject.tag == tag).ToArray();
		}
	}
}
