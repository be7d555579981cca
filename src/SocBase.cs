/*
 * Runs a generic Unity Social API startup and caches what it learns. The Init coroutine calls the
 * startup callback and authenticates, then polls once a second until achievements have loaded or
 * authentication has failed. It then loads the local player's score on each configured leaderboard
 * and polls until every load has answered. Finally it reports success through OnInitialized and
 * asks for a refresh of each leaderboard. Asynchronous callbacks and the coroutine share
 * achievementCompleted, failedToAuthenticate, scoresLoaded and userScore. ReportAchievement and
 * ReportScore consult these caches to avoid repeat reports. The virtual leaderboard methods here
 * do nothing or return null or false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Base class for other Social classes, implementing basic functionality.
/// </summary>
public class SocBase : MonoBehaviour {
private string[] leaderboardIds;
/// <summary>
/// Only leaderboards whose score load succeeded get an entry.
/// </summary>
private Dictionary<string, ILeaderboard> userScore;
/// <summary>
/// Null until achievements load, so a non-null value also tells Init that loading is done.
/// </summary>
private Dictionary<string, bool> achievementCompleted;
/// <summary>
/// Counts answered load callbacks, successful or not.
/// </summary>
private int scoresLoaded;

protected Action callbackOnStartup = null;
protected Action<bool> callbackOnAuthenticated = null;
protected Action<bool> callbackOnInitialized = null;
protected Action<string /* leaderboardId */> callbackOnLeaderboardUpdated = null;

private bool failedToAuthenticate = false;

protected void Awake() {
	// An empty array makes Init's score wait end at once, since 0 equals 0.
	leaderboardIds = new string[0];
}

public IEnumerator Init() {
	// call user defined initialization function
	if(callbackOnStartup != null)
		callbackOnStartup();

	Authenticate();

	while(achievementCompleted == null && ! failedToAuthenticate)
		yield return new WaitForSeconds(1f);

	if(!failedToAuthenticate) {
		LoadPlayerScores();
		// With two ids, this waits until both LoadScores callbacks have raised scoresLoaded to 2.
		while(scoresLoaded != leaderboardIds.Length)
			yield return new WaitForSeconds(1f);
	}

	if(callbackOnInitialized != null)
		callbackOnInitialized((achievementCompleted != null) && (userScore.Count == leaderboardIds.Length));

	// In this class UpdateLeaderboard does nothing, so only subclasses act on it.
	if(callbackOnLeaderboardUpdated != null && ! failedToAuthenticate) {
		foreach(string id in leaderboardIds)
			UpdateLeaderboard(id);
	}
}


void Authenticate() {
	Social.localUser.Authenticate((bool success) => {
		Debug.Log("Social Platform Authentication: " + (success ? "SUCCESS" : "FAILURE"));
		if(success) {
			// The authenticated callback fires only on success, so it always receives true.
			if(callbackOnAuthenticated != null)
				callbackOnAuthenticated(success);
			// continue Initialization
			// load achievements
			LoadAchievements();
		} else {
			// Setting this flag ends Init's wait for achievements.
			failedToAuthenticate = true;
		}
	});
	
}

void LoadAchievements() {
	Social.LoadAchievements((IAchievement[] achievements) => {
		Debug.Log("Achievements count " + achievements.Length);
		// A fresh dictionary replaces any one ReportAchievement created earlier.
		achievementCompleted = new Dictionary<string, bool>();
		foreach(IAchievement a in achievements)
			achievementCompleted.Add(a.id, a.completed);
	});
}

void LoadPlayerScores() {
	userScore = new Dictionary<string, ILeaderboard>();
	scoresLoaded = 0;
	foreach(string lbId in leaderboardIds) {
		ILeaderboard leaderboard = Social.CreateLeaderboard();
		leaderboard.id = lbId;
		// Filtering to the local user's id makes localUserScore hold the player's own score.
		leaderboard.SetUserFilter(new string[] {Social.localUser.id });
		leaderboard.LoadScores((bool success) => {
			// Counting before the success check lets failed loads still complete Init's wait.
			scoresLoaded++;
			if(success) {
				userScore.Add(leaderboard.id, leaderboard);
			}
		});
	}
}

/// <summary>
///	Reports achievemnt if user is authenticated.
///	Achievement is reported only once. 
/// </summary>
public void ReportAchievement(string achievementId) {
	if(!IsAuthenticated)
		return;

	if(achievementCompleted == null)
		achievementCompleted = new Dictionary<string, bool>();
	// Unknown ids start as not completed, so they get reported.
	if(!achievementCompleted.ContainsKey(achievementId))
		achievementCompleted.Add(achievementId, false);

	if(! achievementCompleted[achievementId]) {
		// Reports 100 percent progress; the id is marked completed only on success, so a failed
		// report is retried on the next call.
		Social.ReportProgress(achievementId, 100, (bool success) => {
			Debug.Log("Reporting Achievement: " + achievementId + " (" + (success ? "SUCCESS" : "FAILED") + ")");
			if(success) {
				achievementCompleted[achievementId] = true;
			}
		});
	}
}

/// <summary>
///	Reports score if user is authenticated.
///	Score is reported only if no score is present or score is greater than present score.
/// </summary>
public void ReportScore(string leaderboardId, long score) {
	if(!IsAuthenticated)
		return;

	long pScore = 0;
	bool hasScore = GetPlayerScore(leaderboardId, ref pScore);
	// Reports when no score is cached or the new one is higher; e.g. cached 120 and score 100
	// sends nothing. The leaderboard refresh runs whether or not the report succeeded.
	if(!hasScore || (hasScore && score > pScore)) {
		Social.ReportScore(score, leaderboardId, (bool success) => {
			UpdateLeaderboard(leaderboardId);
		});
	}
}

public virtual bool GetPlayerScore(string leaderboardId, ref long score) {
	if(userScore != null && userScore.ContainsKey(leaderboardId)) {
		score = userScore[leaderboardId].localUserScore.value;
		return true;
	}

	return false;
}

public virtual bool GetPlayerRank(string leaderboardId, ref int rank) {
	/* not available in this base class -- return 'false' to tell
	 * ranking is not available */
	return false;
}

public string PlayerName {
	get {
		return Social.localUser.userName;
	}
}

/// <summary>
///	Shows achievements depending on Social Platform.
/// </summary>
public void ShowAchievements() {
	if(IsAuthenticated)
		Social.ShowAchievementsUI();
}

/// <summary>
///	Shows leaderboards depending on Social Platform.
/// </summary>
public void ShowLeaderboards() {
	if(IsAuthenticated)
		Social.ShowLeaderboardUI();
}

public bool IsAuthenticated {
	get { return Social.localUser.authenticated; }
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

public string[] LeaderboardsIds {
	set {
		// Stores the array reference itself; Soc passes a copy.
		leaderboardIds = value;
	}
}

public virtual Soc.Leaderboard GetLeaderboard(string leaderboardId) {
	return null;
}

public virtual void UpdateLeaderboard(string leaderboardId) {
}

public virtual void ShowLeaderboard(string leaderboardId) {
}

} // class
