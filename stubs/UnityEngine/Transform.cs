// Stand-in for UnityEngine.Transform (Unity engine), for running the game's scripts outside Unity.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1,
	}

	/// <summary>
	/// Position, rotation and scale relative to the parent; the world values are composed through the parents.
	/// </summary>
	public sealed class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		private Vector3 m_localPosition = Vector3.zero;
		private Quaternion m_localRotation = Quaternion.identity;
		private Vector3 m_localScale = Vector3.one;

		internal Transform()
		{
		}

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		public Vector3 position
		{
			get { return ReferenceEquals(m_parent, null) ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = ReferenceEquals(m_parent, null) ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(m_parent, null) ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = ReferenceEquals(m_parent, null) ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 localEulerAngles
		{
			get { return m_localRotation.eulerAngles; }
			set { m_localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		/// <summary>The scales multiplied through the parents (rotation ignored, as Unity's approximation).</summary>
		public Vector3 lossyScale
		{
			get { return ReferenceEquals(m_parent, null) ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		/// <summary>
		/// Internal here, whereas Unity's TransformPoint is public, so scripts outside this
		/// assembly cannot call it.
		/// </summary>
		internal Vector3 TransformPoint(Vector3 point)
		{
			for (Transform t = this; !ReferenceEquals(t, null); t = t.m_parent)
			{
				point = t.m_localPosition + t.m_localRotation * Vector3.Scale(t.m_localScale, point);
			}
			return point;
		}

		/// <summary>
		/// Internal here, whereas Unity's InverseTransformPoint is public.
		/// </summary>
		internal Vector3 InverseTransformPoint(Vector3 point)
		{
			List<Transform> chain = new List<Transform>();
			for (Transform t = this; !ReferenceEquals(t, null); t = t.m_parent)
			{
				chain.Insert(0, t);
			}
			foreach (Transform t in chain)
			{
				Vector3 local = Quaternion.Inverse(t.m_localRotation) * (point - t.m_localPosition);
				point = new Vector3(Divide(local.x, t.m_localScale.x), Divide(local.y, t.m_localScale.y), Divide(local.z, t.m_localScale.z));
			}
			return point;
		}

		private static float Divide(float value, float scale)
		{
			return scale == 0f ? 0f : value / scale;
		}

		/// <summary>Setting keeps the world position, rotation and scale, like Unity.</summary>
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if (ReferenceEquals(m_parent, value) || (!ReferenceEquals(value, null) && value.m_destroyed))
				{
					return;
				}
				for (Transform t = value; !ReferenceEquals(t, null); t = t.m_parent)
				{
					if (ReferenceEquals(t, this))
					{
						Debug.LogError("Setting the parent of '" + name + "' would create a loop.");
						return;
					}
				}
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;
				EngineHost.ChangeActivation(m_gameObject, () =>
				{
					DetachFromParent();
					m_parent = value;
					if (!ReferenceEquals(value, null))
					{
						value.m_children.Add(this);
					}
				});
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = ReferenceEquals(m_parent, null) ? Vector3.one : m_parent.lossyScale;
				m_localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
			}
		}

		internal void DetachFromParent()
		{
			if (!ReferenceEquals(m_parent, null))
			{
				m_parent.m_children.Remove(this);
				m_parent = null;
			}
		}

		/// <summary>
		/// Internal here, whereas Unity's Transform.root is public.
		/// </summary>
		internal Transform root
		{
			get { return ReferenceEquals(m_parent, null) ? this : m_parent.root; }
		}

		public int childCount { get { return m_children.Count; } }

		public Transform GetChild(int index) { return m_children[index]; }

		/// <summary>The child at the "a/b" path of names below this transform, inactive ones included, or null.</summary>
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.m_children)
				{
					if (child.m_gameObject.name == part)
					{
						next = child;
						break;
					}
				}
				if (ReferenceEquals(next, null))
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		public Transform FindChild(string name) { return Find(name); }

		/// <summary>Moves by the translation, along the own axes by default (Space.Self).</summary>
		public void Translate(float x, float y, float z, Space relativeTo = Space.Self)
		{
			Vector3 translation = new Vector3(x, y, z);
			position += relativeTo == Space.World ? translation : rotation * translation;
		}

		/// <summary>Rotates by the Euler angles, about the own axes by default (Space.Self).</summary>
		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
		{
			Quaternion turn = Quaternion.Euler(xAngle, yAngle, zAngle);
			if (relativeTo == Space.Self)
			{
				m_localRotation = m_localRotation * turn;
			}
			else
			{
				rotation = turn * rotation;
			}
		}

		/// <summary>Unparents every child, keeping their world positions.</summary>
		public void DetachChildren()
		{
			foreach (Transform child in m_children.ToArray())
			{
				child.parent = null;
			}
		}

		/// <summary>Enumerates a snapshot of the direct children.</summary>
		public IEnumerator GetEnumerator()
		{
			return m_children.ToArray().GetEnumerator();
		}
	}
}
