/*
 * Adapts SocBase to the Google Play Games plugin. Awake creates the caches and installs platform
 * activation as the default startup callback. UpdateLeaderboard fetches up to ten player-centred,
 * all-time public scores and resolves their user names. It then stores a Soc.Leaderboard and the
 * local player's entry. A coroutine polls until the id leaves leaderboardUpdateInProgress, then
 * fires OnLeaderboardUpdated. Score lookups prefer the entry cached here and fall back to the one
 * SocBase loaded at Init.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Specialisation of soc base class adding support of GooglePlayServices plugin.
/// </summary>
public class SocGPGS : SocBase {
/// <summary>
/// Replaced wholesale by each successful update of that id.
/// </summary>
private Dictionary<string, Soc.Leaderboard> leaderboards;
/// <summary>
/// Present only if the local player appeared in the last fetched page.
/// </summary>
private Dictionary<string, Soc.LeaderboardEntry> playerData;

/// <summary>
/// Removing drops one occurrence, so two overlapping updates of one id keep both coroutines waiting
/// until both callbacks have run.
/// </summary>
private List<string> leaderboardUpdateInProgress;

/// <summary>
/// Hides SocBase.Awake, so the base setup is called explicitly first.
/// </summary>
public new void Awake() {
	base.Awake();

	leaderboards = new Dictionary<string, Soc.Leaderboard>();
	playerData = new Dictionary<string, Soc.LeaderboardEntry>();
	leaderboardUpdateInProgress = new List<string>();

	// Soc.Init may later replace this with its own startup callback, and then Play Games is not
	// activated here.
	if(callbackOnStartup == null)
		callbackOnStartup = ActivatePlayGames;
}

void ActivatePlayGames() {
	// Activate the Google Play Games platform
	PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
	PlayGamesPlatform.InitializeInstance(config);
	// Activation makes the Unity Social API route to Play Games, so it must happen before
	// Authenticate runs.
	PlayGamesPlatform.Activate();
}


public override void UpdateLeaderboard(string leaderboardId) {
	// Added before the coroutine starts so its wait loop sees the id.
	leaderboardUpdateInProgress.Add(leaderboardId);

	StartCoroutine(PerformUpdate(leaderboardId));
}

IEnumerator PerformUpdate(string leaderboardId) {
	PlayGamesPlatform.Instance.LoadScores(leaderboardId,
	                                      LeaderboardStart.PlayerCentered,
	                                      10,
	                                      LeaderboardCollection.Public,
	                                      LeaderboardTimeSpan.AllTime,
	                                      (data) => {
		// When the data is invalid, the id is still removed, so the coroutine ends and the
		// callback fires anyway.
		bool success = data.Valid;

		if(success) {
			Social.LoadUsers(GetPlayersIds(data).ToArray(), (users) => {
				List<Soc.LeaderboardEntry> resultData = new List<Soc.LeaderboardEntry>();

				foreach(IScore score in data.Scores) {
					Soc.LeaderboardEntry record;
					record = new Soc.LeaderboardEntry();
					record.userId = score.userID;
					IUserProfile user = FindUser(users, score.userID);
					// A score whose user profile did not load gets an empty name.
					record.name = (user != null) ? user.userName : string.Empty;
					record.score = score.value;
					record.rank = score.rank;
					resultData.Add(record);

					if(score.userID == Social.localUser.id) {
						// Removing before adding replaces the stored entry instead of throwing on
						// a duplicate key.
						if(playerData.ContainsKey(leaderboardId))
							playerData.Remove(leaderboardId);
						playerData.Add(leaderboardId, record);
					}
				}

				if(leaderboards.ContainsKey(leaderboardId))
					leaderboards.Remove(leaderboardId);
				Soc.Leaderboard newLeaderboard = new Soc.Leaderboard(resultData, data.ApproximateCount);
				leaderboards.Add(leaderboardId, newLeaderboard);
				
				leaderboardUpdateInProgress.Remove(leaderboardId);
			});
		} else {
			leaderboardUpdateInProgress.Remove(leaderboardId);
		}
	});

	// Polls once a second until one of the callbacks above removes the id.
	while(leaderboardUpdateInProgress.Contains(leaderboardId))
		yield return new WaitForSeconds(1f);

	if(callbackOnLeaderboardUpdated != null)
		callbackOnLeaderboardUpdated(leaderboardId);
}

List<string> GetPlayersIds(LeaderboardScoreData data) {
	List<string> ret = new List<string>();

	foreach(IScore score in data.Scores) {
		ret.Add(score.userID);
	}

	return ret;
}

IUserProfile FindUser(IUserProfile[] users, string userId) {
	foreach(IUserProfile user in users) {
		if(String.Equals(user.id, userId)) {
			return user;
		}
	}
	return null;
}

public override Soc.Leaderboard GetLeaderboard(string leaderboardId) {
	return leaderboards.ContainsKey(leaderboardId) ? leaderboards[leaderboardId] : null;
}

public override bool GetPlayerScore(string leaderboardId, ref long score) {
	/* the new record of our score is reloaded after each report: return it */
	/* otherwise use the score loaded by legacy mode */
	bool hasScore = playerData.ContainsKey(leaderboardId);
	if(hasScore)
		score = playerData[leaderboardId].score;
	// With no entry cached here, SocBase's userScore from Init answers instead.
	return hasScore || base.GetPlayerScore(leaderboardId, ref score);
}

public override bool GetPlayerRank(string leaderboardId, ref int rank) {
	bool hasScore = playerData.ContainsKey(leaderboardId);
	if(hasScore)
		rank = playerData[leaderboardId].rank;
	// Rank comes only from this class's cache; before any update it returns false.
	return hasScore;
}

/// <summary>
///	Shows the given leaderboard of Google Play Games.
/// </summary>
public override void ShowLeaderboard(string leaderboardId) {
	PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardId);
}

} // class
