// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (Unity engine, not available here): Unity's local social platform, signing in one local player of this machine and keeping the achievements and scores reported to it.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform active;

		public static ISocialPlatform Active
		{
			get
			{
				if (active == null)
					active = new LocalPlatform();
				return active;
			}
			set { active = value; }
		}

		public static ILocalUser localUser
		{
			get { return Active.localUser; }
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}

		public static void ShowAchievementsUI()
		{
			Active.ShowAchievementsUI();
		}

		public static void ShowLeaderboardUI()
		{
			Active.ShowLeaderboardUI();
		}

		internal static void Reset()
		{
			active = null;
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
		string id { get; }
		string userName { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	// The local platform: no UI here, the "UI" prints what it keeps to standard error.
	public class LocalPlatform : ISocialPlatform
	{
		readonly LocalUser user = new LocalUser();
		readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
		readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();

		public ILocalUser localUser
		{
			get { return user; }
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = user.authenticated;
			if (ok)
				achievements[achievementID] = progress;
			if (callback != null)
				callback(ok);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = user.authenticated;
			if (ok)
			{
				List<long> list;
				if (!scores.TryGetValue(board, out list))
					scores[board] = list = new List<long>();
				list.Add(score);
			}
			if (callback != null)
				callback(ok);
		}

		public void ShowAchievementsUI()
		{
			foreach (KeyValuePair<string, double> a in achievements)
				Console.Error.WriteLine("Achievement " + a.Key + ": " + a.Value + "%");
		}

		public void ShowLeaderboardUI()
		{
			foreach (KeyValuePair<string, List<long>> s in scores)
				Console.Error.WriteLine("Leaderboard " + s.Key + ": " + string.Join(", ", s.Value));
		}
	}

	internal class LocalUser : ILocalUser
	{
		bool signedIn;

		public void Authenticate(Action<bool> callback)
		{
			signedIn = true;
			if (callback != null)
				callback(true);
		}

		public bool authenticated
		{
			get { return signedIn; }
		}

		// The player's own id, not the device's: the same player signs in on each device of this machine.
		public string id
		{
			get { return Environment.UserName; }
		}

		public string userName
		{
			get { return Environment.UserName; }
		}
	}
}
