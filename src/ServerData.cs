/*
 * Talks to the game server. Initialize fetches the player's rank, best time, high scores and any
 * install award; PostNameUpdate sends the nickname, PostSurvivalTime sends a finished run and
 * ClickRnr reports a click. Each is a coroutine to run with StartCoroutine: it posts a form with
 * the device id and a Basic Authorization header, waits for the response and, on success, notifies
 * every registered CallBack. Initialize keeps its results in fields read through the properties,
 * while survival-time results go only to the callbacks.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class ServerData : MonoBehaviour
{

	/// <summary>
	/// Implemented by listeners registered with AddCallback. A listener must not add or remove
	/// callbacks from inside these methods, because the list is being enumerated at that time.
	/// </summary>
	public interface CallBack
	{
		void OnInitialized ();
		void OnNameUpdate ();
		/// <summary>
		/// times is the high-score list from the response, and times_from is the one-based position
		/// of its first entry.
		/// </summary>
		void OnPostSurvivalTime (int rank, IList times, long times_from);
	}

	bool isGameVersionUpToDate;
	int survivalRank;
	float survivalTime;
	IList highscores;
	List<CallBack> callBacks = new List<CallBack> ();

	public IEnumerator Initialize ()
	{
		Global global = GameObject.Find ("Global").GetComponent<Global> ();
		string usr = "YOUR_SERVER_USER";
		string[] pwd = new string[]{ "YOUR_PASSWORD_PART_1", "YOUR_PASSWORD_PART_2", "YOUR_PASSWORD_PART_3" };
		string url = "https://game-server.example/rocketcraze3d/startup_v02.php";

		WWWForm form = new WWWForm ();
		string udid = UnityHelper.GetUniqueDeviceId ();
		// A null device id is sent as an empty field rather than left out.
		form.AddField ("udid", udid == null ? string.Empty : udid);
		form.AddField ("check_rnr_award", global.UserData.CheckRnrAward ? 1 : 0);
		Dictionary<string, string> headers = form.headers;
		byte[] rawData = form.data;

		string secretKey = usr + ":" + string.Concat (pwd);
		// Basic authentication: the user and the joined password parts form user:password, which
		// is encoded to Base64 from ASCII.
		headers ["Authorization"] = "Basic " + Convert.ToBase64String (System.Text.Encoding.ASCII.GetBytes (secretKey));

		WWW www = new WWW (url, rawData, headers);
		
		// Yielding the WWW suspends the coroutine until the request completes.
		yield return www;

		Debug.Log ("Json : " + www.text);
		
		if (www.error == null) {

			IDictionary json = (IDictionary)Json.Deserialize (www.text);
			string ver = "NA";
			// The flag is set only when the response's version field equals this string; otherwise
			// it stays false.
			if (object.Equals (json ["version"], ver)) {
				isGameVersionUpToDate = true;
			}

			string rank = (string)json ["rank"];
			// The server sends rank and time as strings. A rank of "0" means no stored result, so
			// survivalRank and survivalTime keep their earlier values.
			if (!string.Equals(rank, "0")) {
				survivalRank = int.Parse (rank);
				survivalTime = float.Parse((string)json ["time"], System.Globalization.CultureInfo.InvariantCulture);
			}

			highscores = (IList)json ["highscores"];

			// An award entry in the response grants 100 coins and clears CheckRnrAward, so later
			// startups stop asking for it.
			if (json ["rc3d_award"] != null) {
				Debug.Log ("Round 'n Round installation coins awarded!");
				global.UserData.CheckRnrAward = false;
				global.UserData.Coins += 100;
			}
			
			foreach (CallBack cb in callBacks) {
				cb.OnInitialized ();
			}
		} else {
			Debug.Log ("Database returned an error: " + www.error);
		}
	}

	public IEnumerator PostNameUpdate (string name)
	{
		
		string usr = "YOUR_SERVER_USER";
		string[] pwd = new string[]{ "YOUR_PASSWORD_PART_1", "YOUR_PASSWORD_PART_2", "YOUR_PASSWORD_PART_3" };
		string url = "https://game-server.example/rocketcraze3d/updatename.php";
		
		WWWForm form = new WWWForm ();
		string udid = UnityHelper.GetUniqueDeviceId ();
		form.AddField ("udid", udid == null ? string.Empty : udid);
		form.AddField ("name", name == null ? string.Empty : name);
		Dictionary<string, string> headers = form.headers;
		byte[] rawData = form.data;
		
		string secretKey = usr + ":" + string.Concat (pwd);
		headers ["Authorization"] = "Basic " + Convert.ToBase64String (System.Text.Encoding.ASCII.GetBytes (secretKey));
		
		WWW www = new WWW (url, rawData, headers);
		
		yield return www;

		if (www.error != null) {
			Debug.Log ("Error: " + www.error);
		} else {

			foreach (CallBack cb in callBacks) {
				cb.OnNameUpdate ();
			}
		}
	}

	public IEnumerator PostSurvivalTime (float time)
	{
		Global global = GameObject.Find ("Global").GetComponent<Global> ();
		string usr = "YOUR_SERVER_USER";
		string[] pwd = new string[]{ "YOUR_PASSWORD_PART_1", "YOUR_PASSWORD_PART_2", "YOUR_PASSWORD_PART_3" };
		string url = "https://game-server.example/rocketcraze3d/postsurvivaltime.php";

		WWWForm form = new WWWForm ();
		string udid = UnityHelper.GetUniqueDeviceId ();
		form.AddField ("udid", udid == null ? string.Empty : udid);
		form.AddField ("platform", UnityHelper.GetPlatformId ());
		form.AddField ("name", global.UserData.NickName);
		// The time goes with a decimal point, whatever the device's culture.
		form.AddField ("time", time.ToString (System.Globalization.CultureInfo.InvariantCulture));
		Dictionary<string, string> headers = form.headers;
		byte[] rawData = form.data;
		
		string secretKey = usr + ":" + string.Concat (pwd);
		headers ["Authorization"] = "Basic " + Convert.ToBase64String (System.Text.Encoding.ASCII.GetBytes (secretKey));

		WWW www = new WWW (url, rawData, headers);
		
		yield return www;

		Debug.Log ("Json : " + www.text);
		
		if (www.error == null) {

			IDictionary json = (IDictionary)Json.Deserialize (www.text);
			// MiniJSON returns whole numbers as long, so rank and from_no are unboxed as long
			// before being narrowed.
			long rank = (long)json ["rank"];
			IList highscores = (IList)json ["highscores"];
			// from_no is zero-based; adding 1 gives the one-based rank of the first listed score,
			// so 10 becomes 11.
			long fromNo = (long)json ["from_no"] + 1;
			
			foreach (CallBack cb in callBacks) {
				cb.OnPostSurvivalTime ((int)rank, highscores, fromNo);
			}

		} else {
			Debug.Log ("Error: " + www.error);
		}
	}

	public IEnumerator ClickRnr ()
	{
		string usr = "YOUR_SERVER_USER";
		string[] pwd = new string[]{ "YOUR_PASSWORD_PART_1", "YOUR_PASSWORD_PART_2", "YOUR_PASSWORD_PART_3" };
		string url = "https://game-server.example/rocketcraze3d/click_rnr.php";
		
		WWWForm form = new WWWForm ();
		string udid = UnityHelper.GetUniqueDeviceId ();
		form.AddField ("udid", udid == null ? string.Empty : udid);
		Dictionary<string, string> headers = form.headers;
		byte[] rawData = form.data;
		
		string secretKey = usr + ":" + string.Concat (pwd);
		headers ["Authorization"] = "Basic " + Convert.ToBase64String (System.Text.Encoding.ASCII.GetBytes (secretKey));
		
		WWW www = new WWW (url, rawData, headers);
		
		yield return www;
		
		// The click report is fire-and-forget: a failure is only logged and no callback runs.
		if (www.error != null) {
			Debug.Log ("Error: " + www.error);
		}
	}

	public bool IsGameVersionUpToDate {
		get {
			return isGameVersionUpToDate;
		}
	}

	public int SurvivalRank {
		get {
			return survivalRank;
		}
	}

	public float SurvivalTime {
		get {
			return survivalTime;
		}
	}

	public IList HighScores {
		get {
			return highscores;
		}
	}

	public void AddCallback (CallBack callBack)
	{
		callBacks.Add (callBack);
	}

	public void RemoveCallback (CallBack callBack)
	{
		callBacks.Remove (callBack);
	}
}
