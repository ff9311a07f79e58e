// Stand-in for UnityEngine's 2D physics triggers, Collider2D, BoxCollider2D and Rigidbody2D (Unity engine), for running the game's scripts outside Unity.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }

		/// <summary>World-space box of the collider (scaled by lossyScale, rotation ignored), or false if it has no shape.</summary>
		internal virtual bool WorldBox(out Vector2 min, out Vector2 max)
		{
			min = max = Vector2.zero;
			return false;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);

		internal override bool WorldBox(out Vector2 min, out Vector2 max)
		{
			Vector3 scale = transform.lossyScale;
			Vector2 center = transform.position;
			Vector2 half = new Vector2(Mathf.Abs(size.x * scale.x) * 0.5f, Mathf.Abs(size.y * scale.y) * 0.5f);
			min = center - half;
			max = center + half;
			return true;
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float gravityScale { get; set; } = 1f;
	}

	/// <summary>
	/// Trigger events: every enabled pair of colliders on active scene objects, at least one a trigger, whose boxes
	/// overlap gets OnTriggerEnter2D on the first frame, OnTriggerStay2D after, OnTriggerExit2D when it ends.
	/// </summary>
	internal static class Physics2D
	{
		private static HashSet<(Collider2D, Collider2D)> s_touching = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>Moves every body on an active scene object by its velocity (no gravity: the game's bodies fly).</summary>
		internal static void MoveBodies(float deltaTime)
		{
			foreach (GameObject gameObject in EngineHost.SceneObjects())
			{
				Rigidbody2D body = gameObject.activeInHierarchy ? gameObject.GetComponent<Rigidbody2D>() : null;
				if (!ReferenceEquals(body, null) && body.velocity != Vector2.zero)
				{
					gameObject.transform.position += (Vector3)(body.velocity * deltaTime);
				}
			}
		}

		internal static void RunTriggers()
		{
			List<Collider2D> colliders = new List<Collider2D>();
			foreach (GameObject gameObject in EngineHost.SceneObjects())
			{
				if (gameObject.activeInHierarchy)
				{
					foreach (Component component in gameObject.m_components)
					{
						Collider2D collider = component as Collider2D;
						if (!ReferenceEquals(collider, null) && collider.enabled && !collider.m_destroyed)
						{
							colliders.Add(collider);
						}
					}
				}
			}
			int count = colliders.Count;
			Vector2[] min = new Vector2[count];
			Vector2[] max = new Vector2[count];
			bool[] hasShape = new bool[count];
			for (int i = 0; i < count; i++)
			{
				hasShape[i] = colliders[i].WorldBox(out min[i], out max[i]);
			}
			HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < count; i++)
			{
				for (int j = i + 1; j < count; j++)
				{
					if (hasShape[i] && hasShape[j] && (colliders[i].isTrigger || colliders[j].isTrigger)
						&& !ReferenceEquals(colliders[i].m_gameObject, colliders[j].m_gameObject)
						&& min[i].x <= max[j].x && min[j].x <= max[i].x && min[i].y <= max[j].y && min[j].y <= max[i].y)
					{
						touching.Add((colliders[i], colliders[j]));
					}
				}
			}
			HashSet<(Collider2D, Collider2D)> before = s_touching;
			s_touching = touching;
			foreach ((Collider2D, Collider2D) pair in before)
			{
				if (!touching.Contains(pair) && !touching.Contains((pair.Item2, pair.Item1)))
				{
					Notify(pair, "OnTriggerExit2D");
				}
			}
			foreach ((Collider2D, Collider2D) pair in touching)
			{
				bool wasTouching = before.Contains(pair) || before.Contains((pair.Item2, pair.Item1));
				Notify(pair, wasTouching ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			}
		}

		/// <summary>Sends the message to the scripts of both objects, each with the other collider.</summary>
		private static void Notify((Collider2D, Collider2D) pair, string message)
		{
			Send(pair.Item1, pair.Item2, message);
			Send(pair.Item2, pair.Item1, message);
		}

		private static void Send(Collider2D receiver, Collider2D other, string message)
		{
			if (receiver.m_destroyed || receiver.m_gameObject.m_destroyed)
			{
				return;
			}
			foreach (Component component in receiver.m_gameObject.m_components.ToArray())
			{
				if (component is MonoBehaviour)
				{
					Messages.Call((MonoBehaviour)component, message, other, true, true);
				}
			}
		}

		internal static void Reset()
		{
			s_touching = new HashSet<(Collider2D, Collider2D)>();
		}
	}
}
