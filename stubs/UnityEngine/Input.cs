// Stand-in for UnityEngine.Input (Unity engine), for running the game's scripts outside Unity.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
	}

	/// <summary>No device input: only a key the host pressed (EngineHost.PressKey) is seen, for one frame.</summary>
	public static class Input
	{
		private static readonly HashSet<KeyCode> s_pressed = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_thisFrame = new HashSet<KeyCode>();

		public static bool GetKeyUp(KeyCode key) { return s_thisFrame.Contains(key); }

		public static bool GetMouseButtonUp(int button) { return false; }

		internal static void Press(KeyCode key) { s_pressed.Add(key); }

		internal static void BeginFrame()
		{
			s_thisFrame.UnionWith(s_pressed);
			s_pressed.Clear();
		}

		internal static void EndFrame() { s_thisFrame.Clear(); }

		internal static void Reset()
		{
			s_pressed.Clear();
			s_thisFrame.Clear();
		}
	}
}
