/*
 * A MonoBehaviour front end that game code configures and calls for achievements and leaderboards.
 * It holds leaderboard ids and four callbacks until Init, then adds a SocGPGS component once,
 * hands that configuration over and starts the component's Init coroutine. Reports are gated by
 * IsAuthenticated, while score, rank, name, leaderboard and show calls forward directly, so those
 * must wait until Init has assigned social. The nested Leaderboard and LeaderboardEntry types
 * carry leaderboard pages that SocGPGS builds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class Soc : MonoBehaviour {
/// <summary>
/// Null until Init adds the component; only IsAuthenticated guards against that.
/// </summary>
private SocBase social;
private string[] leaderboards;

/// <summary>
/// Callbacks set through the write-only properties are copied to social only inside Init, so
/// setting them after Init has no effect.
/// </summary>
private Action callbackOnStartup = null;
private Action<bool> callbackOnAuthenticated = null;
private Action<bool> callbackOnInitialized = null;
private Action<string /* leaderboardId */> callbackOnLeaderboardUpdated = null;

public void Init() {
	if(social == null) {
		// For an active GameObject, AddComponent runs SocGPGS.Awake here, which installs Play
		// Games activation as the startup callback before the assignments below.
		social = gameObject.AddComponent<SocGPGS>();
	}
	
	if(leaderboards != null) {
		social.LeaderboardsIds = leaderboards;
	}

	// A startup callback given here replaces the Play Games activation that SocGPGS.Awake
	// installed.
	if(callbackOnStartup != null) {
		social.OnStartup = callbackOnStartup;
	}
	if(callbackOnAuthenticated != null) {
		social.OnAuthenticated = callbackOnAuthenticated;
	}
	if(callbackOnInitialized != null) {
		social.OnInitialized = callbackOnInitialized;
	}
	if(callbackOnLeaderboardUpdated != null) {
		social.OnLeaderboardUpdated = callbackOnLeaderboardUpdated;
	}

	// Init returns at once; completion is signalled later through OnInitialized.
	StartCoroutine(social.Init());
}


public void ReportAchievement(string achievementId) {
	// Before Init, or while signed out, the report is dropped silently.
	if(IsAuthenticated) {
		social.ReportAchievement(achievementId);
	}
}

public void ReportScore(string leaderboardId, long score) {
	if(IsAuthenticated) {
		social.ReportScore(leaderboardId, score);
	}
}

/// <summary>
/// Returns true and writes score only when a score is known; otherwise score keeps the caller's
/// value.
/// </summary>
public bool GetPlayerScore(string leaderboardId, ref long score) {
	return social.GetPlayerScore(leaderboardId, ref score);
}

public bool GetPlayerRank(string leaderboardId, ref int rank) {
	return social.GetPlayerRank(leaderboardId, ref rank);
}

public string PlayerName {
	get {
		return social.PlayerName;
	}
}

public class Leaderboard {
	private List<LeaderboardEntry> data;
	private ulong approximateCount;

	public Leaderboard(List<LeaderboardEntry> data, ulong approximateCount) {
		// Keeps the caller's list reference as given.
		this.data = data;
		this.approximateCount = approximateCount;
	}

	// number of players on leaderboard
	public ulong ApproximateCount {
		get { return approximateCount; }
	}

	// Leaderboard records
	public List<LeaderboardEntry> Data {
		get { return data; }
	}
}

public struct LeaderboardEntry {
	public string userId;
	public string name;
	public long score;
	public int rank;
}

// Returns leaderboard (or null if not available).
public Leaderboard GetLeaderboard(string leaderboardId) {
	return social.GetLeaderboard(leaderboardId);
}


public void ShowAchievements() {
	social.ShowAchievements();
}

/// <summary>
/// Forwards to the per-id override; SocBase's version does nothing.
/// </summary>
public void ShowLeaderboard(string leaderboardId) {
	social.ShowLeaderboard(leaderboardId);
}




/*****************************************************************
 * Achievements Id *****************************
 *****************************************************************/
public const string AchievementRocketLaunch = "YOUR_ACHIEVEMENT_ID_ROCKET_LAUNCH";
public const string AchievementCollect10Coins = "YOUR_ACHIEVEMENT_ID_COLLECT_10_COINS";
public const string AchievementCollect25Coins = "YOUR_ACHIEVEMENT_ID_COLLECT_25_COINS";
public const string AchievementCollect50Coins = "YOUR_ACHIEVEMENT_ID_COLLECT_50_COINS";
public const string AchievementCollect100Coins = "YOUR_ACHIEVEMENT_ID_COLLECT_100_COINS";
public const string AchievementShoot10Enemies = "YOUR_ACHIEVEMENT_ID_SHOOT_10_ENEMIES";
public const string AchievementShoot20Enemies = "YOUR_ACHIEVEMENT_ID_SHOOT_20_ENEMIES";
public const string AchievementShoot30Enemies = "YOUR_ACHIEVEMENT_ID_SHOOT_30_ENEMIES";
public const string AchievementShoot40Enemies = "YOUR_ACHIEVEMENT_ID_SHOOT_40_ENEMIES";
public const string AchievementShoot50Enemies = "YOUR_ACHIEVEMENT_ID_SHOOT_50_ENEMIES";
public const string AchievementMoonLanding = "YOUR_ACHIEVEMENT_ID_MOON_LANDING";
public const string AchievementComboChampion = "YOUR_ACHIEVEMENT_ID_COMBO_CHAMPION";
public const string AchievementDeterminedScientist = "YOUR_ACHIEVEMENT_ID_DETERMINED_SCIENTIST";
public const string AchievementSurvivalBronze = "YOUR_ACHIEVEMENT_ID_SURVIVAL_BRONZE";
public const string AchievementSurvivalSilver = "YOUR_ACHIEVEMENT_ID_SURVIVAL_SILVER";
public const string AchievementSurvivalGold = "YOUR_ACHIEVEMENT_ID_SURVIVAL_GOLD";

/**** Leaderboard IDs ******************************** */
public const string LeaderboardSurvival = "YOUR_LEADERBOARD_ID_SURVIVAL";


public string[] LeaderboardsIds {
	get {
		// Returns a copy so callers cannot alter the stored ids; the setter below also copies what
		// it is given.
		string[] ret = new string[leaderboards.Length];
		leaderboards.CopyTo(ret, 0);
		return ret;
	}

	set {
		leaderboards = new string[value.Length];
		value.CopyTo(leaderboards, 0);
	}
}

public bool IsAuthenticated {
	get {
		// False before Init as well as when the player is not signed in.
		return social != null && social.IsAuthenticated;
	}
}

public System.Action OnStartup {
	set {
		callbackOnStartup = value;
	}
}

public System.Action<bool> OnAuthenticated {
	set {
		callbackOnAuthenticated = value;
	}
}

public System.Action<bool> OnInitialized {
	set {
		callbackOnInitialized = value;
	}
}

public System.Action<string> OnLeaderboardUpdated {
	set {
		callbackOnLeaderboardUpdated = value;
	}
}

} // class
