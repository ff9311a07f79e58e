// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (Unity engine), for running the game's scripts outside Unity.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	/// <summary>Forwards to the active social platform; by default a local one that signs in as a guest.</summary>
	public static class Social
	{
		private static ISocialPlatform s_active;

		public static ISocialPlatform Active
		{
			get { return s_active ?? (s_active = new Local()); }
			set { s_active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }

		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }

		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
	}

	/// <summary>The platform with no online service: its user signs in as a guest.</summary>
	public class Local : ISocialPlatform
	{
		private readonly LocalUser m_localUser = new LocalUser();

		public ILocalUser localUser { get { return m_localUser; } }

		public void ShowAchievementsUI() { Debug.Log("Social.ShowAchievementsUI"); }

		public void ShowLeaderboardUI() { Debug.Log("Social.ShowLeaderboardUI"); }

		/// <summary>No online leaderboard keeps the score; the report succeeds.</summary>
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (callback != null)
			{
				callback(true);
			}
		}

		/// <summary>Each achievement's progress reported in this run.</summary>
		public readonly System.Collections.Generic.Dictionary<string, double> achievements = new System.Collections.Generic.Dictionary<string, double>();

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			achievements[achievementID] = progress;
			if (callback != null)
			{
				callback(true);
			}
		}

		private class LocalUser : ILocalUser
		{
			public string userName { get { return "Guest"; } }
			public string id { get { return "guest"; } }
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				if (callback != null)
				{
					callback(true);
				}
			}
		}
	}
}
