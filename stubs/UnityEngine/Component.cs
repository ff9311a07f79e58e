// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (Unity engine), for running the game's scripts outside Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A part of a GameObject; the lookups forward to its GameObject.</summary>
	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return ReferenceEquals(m_gameObject, null) ? null : m_gameObject.m_transform; } }

		public override string name
		{
			get { return ReferenceEquals(m_gameObject, null) ? base.name : m_gameObject.name; }
			set
			{
				if (ReferenceEquals(m_gameObject, null))
				{
					base.name = value;
				}
				else
				{
					m_gameObject.name = value;
				}
			}
		}

		public string tag
		{
			get { return m_gameObject.tag; }
			set { m_gameObject.tag = value; }
		}

		public bool CompareTag(string tag) { return m_gameObject.CompareTag(tag); }

		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T[] GetComponents<T>() where T : Component { return m_gameObject.GetComponents<T>(); }

		/// <summary>The first T on this object or a child, depth first; inactive objects are skipped.</summary>
		public T GetComponentInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			m_gameObject.CollectInChildren(found, true);
			return found.Count > 0 ? found[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			m_gameObject.CollectInChildren(found, false);
			return found.ToArray();
		}

		public void SendMessage(string methodName)
		{
			Messages.Send(m_gameObject, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Messages.Send(m_gameObject, methodName, null, false, options);
		}

		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
	}

	/// <summary>A component that can be switched off; a MonoBehaviour gets OnEnable/OnDisable when it is.</summary>
	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
				{
					return;
				}
				m_enabled = value;
				MonoBehaviour behaviour = this as MonoBehaviour;
				if (ReferenceEquals(behaviour, null))
				{
					return;
				}
				if (value && behaviour.m_awakened && !m_destroyed && m_gameObject.activeInHierarchy)
				{
					EngineHost.Activate(behaviour);
				}
				else if (!value)
				{
					EngineHost.Deactivate(behaviour, false);
				}
			}
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1,
	}
}
