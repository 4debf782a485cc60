// Stand-in for the Google Play Games sign-in service (GooglePlayGames, not available here), written from the game's calls: signs in the engine's one local player (UnityEngine.SocialPlatforms.LocalPlatform), can sign out, and keeps the achievements and scores reported while signed in.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	/// <summary>
	/// A single shared platform that Activate installs as Social.Active. It signs in through the
	/// engine's LocalPlatform user. It passes achievement and score reports to that platform only
	/// while signed in, and otherwise calls back with false.
	/// </summary>
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;

		readonly LocalPlatform local = new LocalPlatform();
		readonly PlayGamesLocalUser user;

		PlayGamesPlatform()
		{
			user = new PlayGamesLocalUser(local.localUser);
		}

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null)
					instance = new PlayGamesPlatform();
				return instance;
			}
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser
		{
			get { return user; }
		}

		public void SignOut()
		{
			user.authenticated = false;
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (user.authenticated)
				local.ReportProgress(achievementID, progress, callback);
			else if (callback != null)
				callback(false);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user.authenticated)
				local.ReportScore(score, board, callback);
			else if (callback != null)
				callback(false);
		}

		public void ShowAchievementsUI()
		{
			local.ShowAchievementsUI();
		}

		public void ShowLeaderboardUI()
		{
			local.ShowLeaderboardUI();
		}
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		readonly ILocalUser player;

		internal PlayGamesLocalUser(ILocalUser player)
		{
			this.player = player;
		}

		public bool authenticated { get; internal set; }

		public string id
		{
			get { return player.id; }
		}

		public string userName
		{
			get { return player.userName; }
		}

		public void Authenticate(Action<bool> callback)
		{
			player.Authenticate(success =>
			{
				authenticated = success;
				if (callback != null)
					callback(success);
			});
		}
	}
}
