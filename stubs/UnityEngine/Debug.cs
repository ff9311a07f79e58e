// Stand-in for UnityEngine.Debug (Unity engine), for running the game's scripts outside Unity.
using System;

namespace UnityEngine
{
	/// <summary>Writes to standard error. Log and LogWarning print only when UNITY_LOG is 1.</summary>
	public static class Debug
	{
		private static bool Verbose
		{
			get { return Environment.GetEnvironmentVariable("UNITY_LOG") == "1"; }
		}

		public static void Log(object message)
		{
			if (Verbose)
			{
				Console.Error.WriteLine("[Unity] " + message);
			}
		}

		public static void LogWarning(object message)
		{
			if (Verbose)
			{
				Console.Error.WriteLine("[Unity warning] " + message);
			}
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("[Unity error] " + message);
		}

		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine("[Unity exception] " + exception);
		}
	}
}
