// Stand-in for the Unity engine's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): the platform's games service is not reached, so sign-in and reports answer false and no user is signed in.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
		string id { get; }
	}

	class LocalUser : ILocalUser
	{
		public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
		public bool authenticated => false;
		public string id => "";
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ILocalUser localUser { get; } = new LocalUser();
		public static void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(false);
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(false);
		public static void ShowAchievementsUI() => Debug.Log("Social.ShowAchievementsUI: no games service");
		public static void ShowLeaderboardUI() => Debug.Log("Social.ShowLeaderboardUI: no games service");
	}
}
