// Stand-in for GooglePlayGames.PlayGamesPlatform (Google Play Games plugin for Unity), for running the game's scripts outside Unity.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	/// <summary>The Play Games social platform with no Google service behind it: its user signs in as a guest,
	/// scores are accepted and achievement progress is kept for this run, as on the engine's local platform.</summary>
	public class PlayGamesPlatform : Local
	{
		private static readonly PlayGamesPlatform s_instance = new PlayGamesPlatform();

		/// <summary>Makes Play Games the platform behind UnityEngine.Social.</summary>
		public static PlayGamesPlatform Activate()
		{
			Social.Active = s_instance;
			return s_instance;
		}
	}
}
