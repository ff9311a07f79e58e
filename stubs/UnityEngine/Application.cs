// Stand-in for UnityEngine.Application (Unity engine), for running the game's scripts outside Unity.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		IPhonePlayer = 8,
		Android = 11,
	}

	public static class Application
	{
		/// <summary>UNITY_PERSISTENT_DATA_PATH, else ~/.robinbullet/files; created when asked for.</summary>
		public static string persistentDataPath
		{
			get { return Folder("UNITY_PERSISTENT_DATA_PATH", "files"); }
		}

		private static string Folder(string variable, string defaultName)
		{
			string path = Environment.GetEnvironmentVariable(variable);
			if (string.IsNullOrEmpty(path))
			{
				path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".robinbullet", defaultName);
			}
			Directory.CreateDirectory(path);
			return path;
		}

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static bool isPlaying { get { return true; } }

		public static string loadedLevelName { get; internal set; } = string.Empty;

		/// <summary>The scene changes at the end of the current frame (see EngineHost.levelLoader).</summary>
		public static void LoadLevel(string name)
		{
			EngineHost.QueueLevelLoad(name);
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL " + url);
		}
	}
}
