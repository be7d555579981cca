// Stand-in for the Unity engine API: UnityEngine.Social and the local social platform (signing in succeeds; achievements and scores kept in memory; prints `social: ...` lines).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform active;

		static Social()
		{
			Engine.OnReset += () => active = null;
		}

		public static ISocialPlatform Active
		{
			// Unlike Unity, which picks Game Center as the default on iOS and tvOS, this stub
			// creates the local platform whenever none is set.
			get { return active ?? (active = new Local()); }
			set { active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { Active.LoadUsers(userIDs, callback); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void LoadScores(string leaderboardID, Action<IScore[]> callback) { Active.LoadScores(leaderboardID, callback); }
		public static ILeaderboard CreateLeaderboard() { return Active.CreateLeaderboard(); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	// The local platform: one local player, who signs in at once.
	public class Local : ISocialPlatform
	{
		readonly LocalUser user = new LocalUser { userName = "Player", id = "local" };
		readonly List<Achievement> achievements = new List<Achievement>();
		readonly Dictionary<string, List<Score>> boards = new Dictionary<string, List<Score>>();

		static void Say(string line)
		{
			Engine.Output("social: " + line);
		}

		static string Num(double v)
		{
			return v.ToString("0.##", CultureInfo.InvariantCulture);
		}

		public ILocalUser localUser
		{
			get { return user; }
		}

		public void Authenticate(ILocalUser localUser, Action<bool> callback)
		{
			if (!user.authenticated)
			{
				user.SetAuthenticated(true);
				Say("signed in");
			}
			callback?.Invoke(true);
		}

		public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
		{
			callback?.Invoke(userIDs.Where(i => i == user.id).Select(i => (IUserProfile)user).ToArray());
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!user.authenticated)
			{
				callback?.Invoke(false);
				return;
			}
			Achievement a = achievements.Find(x => x.id == achievementID);
			if (a == null)
				achievements.Add(a = new Achievement(achievementID, 0));
			a.percentCompleted = Math.Max(a.percentCompleted, progress);
			a.lastReportedDate = DateTime.Now;
			Say("achievement " + achievementID + " " + Num(progress) + "%");
			callback?.Invoke(true);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback?.Invoke(user.authenticated ? achievements.ToArray() : new IAchievement[0]);
		}

		List<Score> Board(string id)
		{
			List<Score> b;
			if (!boards.TryGetValue(id, out b))
				boards[id] = b = new List<Score>();
			return b;
		}

		// Sorted best first, one score a player, ranked from 1.
		Score[] Ranked(string id)
		{
			List<Score> b = Board(id);
			b.Sort((x, y) => y.value.CompareTo(x.value));
			for (int i = 0; i < b.Count; i++)
				b[i].rank = i + 1;
			return b.ToArray();
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!user.authenticated)
			{
				callback?.Invoke(false);
				return;
			}
			Score s = Board(board).Find(x => x.userID == user.id);
			if (s == null)
				Board(board).Add(new Score(board, score, user.id, DateTime.Now, score.ToString(), 0));
			else if (score > s.value)
				s.value = score;
			Say("score " + score + " on " + board);
			callback?.Invoke(true);
		}

		public void LoadScores(string leaderboardID, Action<IScore[]> callback)
		{
			callback?.Invoke(Ranked(leaderboardID));
		}

		public ILeaderboard CreateLeaderboard()
		{
			return new Leaderboard();
		}

		public void LoadScores(ILeaderboard board, Action<bool> callback)
		{
			Score[] all = Ranked(board.id);
			Leaderboard lb = board as Leaderboard;
			if (lb != null)
			{
				IEnumerable<Score> shown = all;
				if (lb.userFilter.Length > 0)
					shown = shown.Where(s => lb.userFilter.Contains(s.userID));
				lb.scores = shown.Skip(Math.Max(lb.range.from - 1, 0)).Take(lb.range.count).ToArray();
				lb.localUserScore = all.FirstOrDefault(s => s.userID == user.id) ?? new Score(board.id, 0);
			}
			callback?.Invoke(user.authenticated);
		}

		public void ShowAchievementsUI()
		{
			Say("achievements: " + (achievements.Count == 0 ? "none" : string.Join(", ", achievements.Select(a => a.id + " " + Num(a.percentCompleted) + "%"))));
		}

		public void ShowLeaderboardUI()
		{
			Say("leaderboards" + (boards.Count == 0 ? ": no scores" : ""));
			foreach (string id in boards.Keys.ToArray())
				foreach (Score s in Ranked(id))
					Say(id + " " + s.rank + ". " + (s.userID == user.id ? user.userName : s.userID) + " " + s.value);
		}
	}
}
