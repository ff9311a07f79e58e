// Stand-in for GooglePlayGames.PlayGamesPlatform (Google Play Games plugin for Unity), for running the game's scripts outside Unity.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	/// <summary>The Play Games social platform with no Google service behind it: its user signs in as a guest.</summary>
	public class PlayGamesPlatform : ISocialPlatform
	{
		private static readonly PlayGamesPlatform s_instance = new PlayGamesPlatform();

		private readonly GuestUser m_localUser = new GuestUser();

		public ILocalUser localUser { get { return m_localUser; } }

		/// <summary>Makes Play Games the platform behind UnityEngine.Social.</summary>
		public static PlayGamesPlatform Activate()
		{
			Social.Active = s_instance;
			return s_instance;
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("PlayGamesPlatform.ShowAchievementsUI");
		}

		public void ShowLeaderboardUI()
		{
			Debug.Log("PlayGamesPlatform.ShowLeaderboardUI");
		}

		private class GuestUser : ILocalUser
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
