// Stand-in for UnityEngine.Bounds (Unity engine), for running the game's scripts outside Unity.
namespace UnityEngine
{
	/// <summary>Axis-aligned box given by its centre and size.</summary>
	public struct Bounds
	{
		private Vector3 m_center;
		private Vector3 m_extents;

		public Bounds(Vector3 center, Vector3 size) { m_center = center; m_extents = size * 0.5f; }

		public Vector3 center { get { return m_center; } }
		public Vector3 size { get { return m_extents * 2f; } }
		public Vector3 extents { get { return m_extents; } }
		public Vector3 min { get { return m_center - m_extents; } }
		public Vector3 max { get { return m_center + m_extents; } }
	}
}
