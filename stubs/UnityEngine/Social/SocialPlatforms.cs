// Stand-in for the Unity engine API: UnityEngine.SocialPlatforms (the interfaces a social platform implements, and the plain record classes of .Impl).
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
	public enum UserScope
	{
		Global,
		FriendsOnly
	}

	public enum TimeScope
	{
		Today,
		Week,
		AllTime
	}

	public struct Range
	{
		public int from, count;

		public Range(int fromValue, int valueCount)
		{
			from = fromValue;
			count = valueCount;
		}
	}

	/// <summary>
	/// Unity's IUserProfile also has isFriend, state and image; this stub keeps only userName and
	/// id.
	/// </summary>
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

	public interface IScore
	{
		string leaderboardID { get; set; }
		long value { get; set; }
		string userID { get; }
		int rank { get; }
	}

	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
	}

	/// <summary>
	/// Unity's ILeaderboard also exposes loading, userScope, range, timeScope, maxRange and title;
	/// here only the Leaderboard class carries some of them.
	/// </summary>
	public interface ILeaderboard
	{
		string id { get; set; }
		void SetUserFilter(string[] userIDs);
		void LoadScores(Action<bool> callback);
		IScore localUserScore { get; }
		IScore[] scores { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void Authenticate(ILocalUser user, Action<bool> callback);
		void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadScores(string leaderboardID, Action<IScore[]> callback);
		ILeaderboard CreateLeaderboard();
		void LoadScores(ILeaderboard board, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	public class UserProfile : IUserProfile
	{
		public UserProfile()
		{
		}

		public UserProfile(string name, string id)
		{
			userName = name;
			this.id = id;
		}

		public string userName { get; set; } = "Uninitialized";
		public string id { get; set; } = "0";
	}

	public class LocalUser : UserProfile, ILocalUser
	{
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			Social.Active.Authenticate(this, callback);
		}

		public void SetAuthenticated(bool value)
		{
			authenticated = value;
		}
	}

	public class Achievement : IAchievement
	{
		public Achievement()
		{
		}

		public Achievement(string id, double percentCompleted)
		{
			this.id = id;
			this.percentCompleted = percentCompleted;
		}

		public string id { get; set; }
		public double percentCompleted { get; set; }
		public DateTime lastReportedDate { get; set; }

		/// <summary>
		/// Unity's Achievement keeps completed as its own flag; here it is derived, and is true
		/// once percentCompleted reaches 100.
		/// </summary>
		public bool completed
		{
			get { return percentCompleted >= 100.0; }
		}
	}

	public class Score : IScore
	{
		public Score() : this("", 0)
		{
		}

		public Score(string leaderboardID, long value) : this(leaderboardID, value, "0", DateTime.Now, value.ToString(), -1)
		{
		}

		public Score(string leaderboardID, long value, string userID, DateTime date, string formattedValue, int rank)
		{
			this.leaderboardID = leaderboardID;
			this.value = value;
			this.userID = userID;
			this.date = date;
			this.formattedValue = formattedValue;
			this.rank = rank;
		}

		public string leaderboardID { get; set; }
		public long value { get; set; }
		public string userID { get; set; }
		public DateTime date { get; set; }
		public string formattedValue { get; set; }
		public int rank { get; set; }
	}

	public class Leaderboard : ILeaderboard
	{
		public string id { get; set; } = "Invalid";
		public string title { get; set; } = "Invalid";
		public UserScope userScope { get; set; }
		public Range range { get; set; } = new Range(1, 10);
		public TimeScope timeScope { get; set; } = TimeScope.AllTime;
		public bool loading { get; set; }
		public string[] userFilter { get; private set; } = new string[0];
		public IScore localUserScore { get; set; }
		public IScore[] scores { get; set; } = new IScore[0];

		public Leaderboard()
		{
			localUserScore = new Score(id, 0);
		}

		public void SetUserFilter(string[] userIDs)
		{
			userFilter = userIDs ?? new string[0];
		}

		public void LoadScores(Action<bool> callback)
		{
			Social.Active.LoadScores(this, callback);
		}
	}
}
