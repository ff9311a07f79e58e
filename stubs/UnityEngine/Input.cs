// Stand-in for UnityEngine.Input (Unity engine), for running the game's scripts outside Unity.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
	}

	/// <summary>
	/// No device input: only what the host fed (EngineHost.PressKey, EngineHost.Touch) is seen. A key is seen for one
	/// frame; the player's finger is the mouse's button 0, as Unity reports a touch screen's first touch.
	/// </summary>
	public static class Input
	{
		private static readonly HashSet<KeyCode> s_pressed = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_thisFrame = new HashSet<KeyCode>();
		private static bool s_touching;
		private static bool s_wasTouching;
		private static bool s_nextTouching;
		private static Vector3 s_nextPosition;

		/// <summary>The finger's position in pixels from the bottom left of the screen.</summary>
		public static Vector3 mousePosition { get; private set; }

		public static bool GetKeyUp(KeyCode key) { return s_thisFrame.Contains(key); }

		public static bool GetMouseButtonDown(int button) { return button == 0 && s_touching && !s_wasTouching; }

		public static bool GetMouseButton(int button) { return button == 0 && s_touching; }

		public static bool GetMouseButtonUp(int button) { return button == 0 && !s_touching && s_wasTouching; }

		internal static void Press(KeyCode key) { s_pressed.Add(key); }

		internal static void Touch(Vector3 position, bool touching)
		{
			s_nextPosition = position;
			s_nextTouching = touching;
		}

		internal static void BeginFrame()
		{
			s_thisFrame.UnionWith(s_pressed);
			s_pressed.Clear();
			s_wasTouching = s_touching;
			s_touching = s_nextTouching;
			mousePosition = s_nextPosition;
		}

		internal static void EndFrame() { s_thisFrame.Clear(); }

		internal static void Reset()
		{
			s_pressed.Clear();
			s_thisFrame.Clear();
			s_touching = s_wasTouching = s_nextTouching = false;
			mousePosition = s_nextPosition = Vector3.zero;
		}
	}
}
