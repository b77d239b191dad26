// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): no sign-in
// service is here, so sign-in fails, progress reports answer false and the achievements UI shows
// nothing.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string userName { get; }
		void Authenticate(Action<bool> callback);
	}

	internal sealed class OfflineUser : ILocalUser
	{
		public bool authenticated { get { return false; } }
		public string userName { get { return ""; } }
		public void Authenticate(Action<bool> callback) { callback(false); }
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		static readonly ILocalUser user = new OfflineUser();

		public static ILocalUser localUser { get { return user; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (callback != null)
			{
				callback(false);
			}
		}

		public static void ShowAchievementsUI() { }
	}
}

namespace UnityEngine.Networking
{
	// The namespace is imported by the project; no request of it is made.
	public class UnityWebRequest
	{
	}
}
