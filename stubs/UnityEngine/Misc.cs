// Stand-in for UnityEngine's rendering, audio, animation, screen and GUI types (Unity engine), for running the game's scripts outside Unity.
// Nothing is drawn or played: each type only holds the state the game sets and reads.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public class Texture2D : Texture
	{
	}

	public class AudioClip : Object
	{
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }

		public void SetTexture(string propertyName, Texture texture)
		{
			if (propertyName == "_MainTex")
			{
				mainTexture = texture;
			}
		}
	}

	public class Renderer : Component
	{
		[System.NonSerialized]
		private Material m_material;

		public Material material
		{
			get { return m_material ?? (m_material = new Material { name = name + " (Instance)" }); }
		}

		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public int sortingOrder { get; set; }
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;
	}

	public class Camera : Behaviour
	{
		/// <summary>The enabled cameras on active scene objects.</summary>
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> cameras = new List<Camera>();
				foreach (Object camera in FindObjectsOfType(typeof(Camera)))
				{
					if (((Camera)camera).enabled)
					{
						cameras.Add((Camera)camera);
					}
				}
				return cameras.ToArray();
			}
		}

		/// <summary>Half the height of the orthographic view, in world units.</summary>
		public float orthographicSize { get; set; } = 5f;

		/// <summary>The world point at a screen point (pixels from the bottom left; z is the distance from the camera) of this orthographic camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float aspect = (float)Screen.width / Screen.height;
			return transform.position + new Vector3((position.x / Screen.width * 2f - 1f) * orthographicSize * aspect, (position.y / Screen.height * 2f - 1f) * orthographicSize, position.z);
		}
	}

	public class AudioSource : Behaviour
	{
		public float volume { get; set; } = 1f;
		public AudioClip clip { get; set; }

		public bool loop { get; set; }

		public void Play() { }
		public void Pause() { }
		public void Stop() { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class AnimationState
	{
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		/// <summary>Seconds the clip runs at speed 1; clips are engine assets, so 0 unless a host sets it.</summary>
		public float length { get; set; }
	}

	/// <summary>Playing a clip only marks it playing (there are no clips to run) until Stop.</summary>
	public class Animation : Behaviour
	{
		[System.NonSerialized]
		private readonly HashSet<string> m_playing = new HashSet<string>();
		[System.NonSerialized]
		private readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

		public bool Play() { return Play(string.Empty); }

		/// <summary>Stops the other clips, as Unity's default play mode does.</summary>
		public bool Play(string animation)
		{
			m_playing.Clear();
			m_playing.Add(animation);
			return true;
		}

		public void Stop(string name) { m_playing.Remove(name); }

		public bool IsPlaying(string name) { return m_playing.Contains(name); }

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!m_states.TryGetValue(name, out state))
				{
					state = new AnimationState();
					m_states[name] = state;
				}
				return state;
			}
		}
	}

	public class Animator : Behaviour
	{
		internal string m_state;

		public void Play(string stateName) { m_state = stateName; }
		public void CrossFade(string stateName, float transitionDuration) { m_state = stateName; }
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
	}

	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
		public static int sleepTimeout { get; set; } = -2;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class GUI
	{
		/// <summary>No one clicks here: always false.</summary>
		public static bool Button(Rect position, string text) { return false; }
	}

	public enum FullScreenMovieControlMode
	{
		CancelOnInput = 2,
	}

	public enum FullScreenMovieScalingMode
	{
		AspectFill = 2,
	}

	public static class Handheld
	{
		/// <summary>No screen: the movie is only logged, as if it ended at once.</summary>
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Debug.Log("Handheld.PlayFullScreenMovie " + path);
			return true;
		}
	}
}
