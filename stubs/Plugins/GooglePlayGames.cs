// A plain stand-in for the Google Play Games sign-in service: the player is never signed in, so achievements are
// neither reported nor shown.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : LocalNotSignedIn
	{
		public static bool DebugLogEnabled;

		/// <summary>Makes this platform the engine's Social.Active.</summary>
		public static PlayGamesPlatform Activate()
		{
			PlayGamesPlatform platform = new PlayGamesPlatform();
			Social.Active = platform;
			return platform;
		}

		public void SignOut()
		{
		}
	}
}
