// Stand-in for the Google Play Games plug-in (GooglePlayGames, GooglePlayGames.BasicApi): a social platform that hands its work on to UnityEngine's local platform.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardStart
	{
		TopScores = 1,
		PlayerCentered = 2
	}

	public enum LeaderboardCollection
	{
		Public = 1,
		Social = 2
	}

	public enum LeaderboardTimeSpan
	{
		Daily = 1,
		Weekly = 2,
		AllTime = 3
	}

	public struct PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}

	public class LeaderboardScoreData
	{
		public LeaderboardScoreData(bool valid, IScore[] scores, ulong approximateCount)
		{
			Valid = valid;
			Scores = scores;
			ApproximateCount = approximateCount;
		}

		public bool Valid { get; private set; }
		public IScore[] Scores { get; private set; }
		public ulong ApproximateCount { get; private set; }
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		private static PlayGamesPlatform instance;
		private ISocialPlatform local = new Local();

		static PlayGamesPlatform()
		{
			Engine.OnReset += () => instance = null;
		}

		public static PlayGamesPlatform Instance
		{
			get { return instance ?? (instance = new PlayGamesPlatform()); }
		}

		/// <summary>
		/// The configuration is ignored here, whereas the plug-in sets up its client from it.
		/// </summary>
		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			if (instance == null)
			{
				instance = new PlayGamesPlatform();
			}
		}

		// Makes this the platform behind UnityEngine.Social; the local platform that was active does the work.
		public static PlayGamesPlatform Activate()
		{
			if (!(Social.Active is PlayGamesPlatform))
			{
				Instance.local = Social.Active;
				Social.Active = Instance;
			}
			return Instance;
		}

		public ILocalUser localUser { get { return local.localUser; } }
		public void Authenticate(ILocalUser user, Action<bool> callback) { local.Authenticate(user, callback); }
		public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { local.LoadUsers(userIDs, callback); }
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) { local.ReportProgress(achievementID, progress, callback); }
		public void LoadAchievements(Action<IAchievement[]> callback) { local.LoadAchievements(callback); }
		public void ReportScore(long score, string board, Action<bool> callback) { local.ReportScore(score, board, callback); }
		public void LoadScores(string leaderboardID, Action<IScore[]> callback) { local.LoadScores(leaderboardID, callback); }
		public ILeaderboard CreateLeaderboard() { return local.CreateLeaderboard(); }
		public void LoadScores(ILeaderboard board, Action<bool> callback) { local.LoadScores(board, callback); }
		public void ShowAchievementsUI() { local.ShowAchievementsUI(); }
		public void ShowLeaderboardUI() { local.ShowLeaderboardUI(); }

		// The local platform shows every leaderboard it keeps, this one among them.
		public void ShowLeaderboardUI(string leaderboardId)
		{
			local.ShowLeaderboardUI();
		}

		// Up to rowCount scores, best first: from the top, or around the local player's score when player-centred.
		public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
		{
			local.LoadScores(leaderboardId, scores =>
			{
				int from = 0;
				if (start == LeaderboardStart.PlayerCentered)
				{
					int me = Array.FindIndex(scores, s => s.userID == localUser.id);
					from = Math.Max(0, Math.Min(me - rowCount / 2, scores.Length - rowCount));
				}
				callback(new LeaderboardScoreData(localUser.authenticated, scores.Skip(from).Take(rowCount).ToArray(), (ulong)scores.Length));
			});
		}
	}
}
