using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class ServerTests
{
	/// <summary>
	/// Starts survival, waits 120, then dumps the results summary.
	/// </summary>
	const string Round = "click HudCanvas/Main/Survival\nwait 120\nshow Ui/Results/Summary\n";
	const string Entry = "Ui/Results/Summary/HighScores/RankEntry(Clone)/";

	static string Time(string output)
	{
		// Takes the mm:ss.hh time; it fails the test when the summary has no time.
		Match m = Regex.Match(output, "Ui/Results/Summary/Full/Time/Value: (\\d\\d:\\d\\d\\.\\d\\d)\n");
		Assert.True(m.Success, "no survival time shown");
		return m.Groups[1].Value;
	}

	// A device whose culture writes a decimal comma and groups with a point.
	static CultureInfo Comma()
	{
		// InvariantCulture is read-only; a clone can be changed.
		CultureInfo c = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		c.NumberFormat.NumberDecimalSeparator = ",";
		c.NumberFormat.NumberGroupSeparator = ".";
		return c;
	}

	[Fact]
	public async Task Job10_RoundTimeIsPostedAndRankedAgainstAnotherDevice()
	{
		CultureInfo.CurrentCulture = Comma();
		string server = Live.StartServer();
		using (HttpClient http = new HttpClient())
		{
			// The rival's 999.5 s is 16 min 39.5 s, shown as 16:39.50 at rank 1 below.
			FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string> { { "udid", "other-device" }, { "platform", "1" }, { "name", "Rival" }, { "time", "999.5" } });
			(await http.PostAsync(server + "/rocketcraze3d/postsurvivaltime.php", form)).EnsureSuccessStatusCode();
		}
		string o = Live.WithServer(server, () => Play.Run(Round));
		// The printed request line keeps the same host even though the traffic goes to the local
		// port given in GAME_SERVER.
		Assert.Contains("net: POST https://game-server.example/rocketcraze3d/postsurvivaltime.php\nnet: 200\n", o);
		Assert.Contains(Entry + "No: 1.\n" + Entry + "Name: Rival\n" + Entry + "Time: 16:39.50\n", o);
		// The local player is ranked under the second entry with the same time the summary shows.
		Assert.Contains(Entry + "No: 2.\n" + Entry + "Name: Anonymous\n" + Entry + "Time: " + Time(o) + "\n", o);
		Assert.DoesNotContain("exception:", o);
	}

	[Fact]
	public void ServerDown_ErrorIsLoggedAndResultsStay()
	{
		// FreePort stops its probe listener, so nothing listens on that port and the post fails.
		string o = Live.WithServer("http://127.0.0.1:" + Live.FreePort(), () => Play.Run(Round + "show HudCanvas\n"));
		Assert.Contains("net: POST https://game-server.example/rocketcraze3d/postsurvivaltime.php\n", o);
		Assert.Contains("log: Error: Cannot connect to destination host\n", o);
		// Called only for its assertion that the results still show a time.
		Time(o);
		Assert.DoesNotContain(Entry, o);
		Assert.Contains("HudCanvas/Back/Text: BACK\n", o);
		Assert.DoesNotContain("exception:", o);
	}

	// Initialize keeps the earlier rank and time when the server holds none (rank "0"), and an award adds 100 coins once.
	[Fact]
	public void ServerDataAnswers()
	{
		// The outer call reruns this method in a fresh context and returns here; the inner call
		// gets false and goes on.
		if (Live.Elsewhere(this))
			return;
		CultureInfo.CurrentCulture = Comma();
		// One server receives the posted time, and the other is left empty.
		string first = Live.StartServer(), empty = Live.StartServer();
		ServerData data = null;
		UserData ud = null;
		// Starts a coroutine on data and runs five frames, so its request has finished before the
		// next assertions.
		Func<IEnumerator, Action> call = c => () => { data.StartCoroutine(c); Live.Frames(5); };
		float coins = 0;
		Live.WithServer(first, () => Live.Run("wait 1", (Action)(() =>
		{
			data = new GameObject("ServerData").AddComponent<ServerData>();
			ud = Live.Global.UserData;
			call(data.PostSurvivalTime(42.5f))();
			call(data.Initialize())();
			Assert.Equal(1, data.SurvivalRank);
			Assert.Equal(42.5f, data.SurvivalTime);

			// Switched mid-run; Initialize against the empty server must keep rank 1 and 42.5.
			Environment.SetEnvironmentVariable("GAME_SERVER", empty);
			call(data.Initialize())();
			Assert.Equal(1, data.SurvivalRank);
			Assert.Equal(42.5f, data.SurvivalTime);

			call(data.ClickRnr())();
			ud.CheckRnrAward = true;
			coins = ud.Coins;
			call(data.Initialize())();
			// Compared to 2 decimal places because coins is a float.
			Assert.Equal(coins + 100, ud.Coins, 2);
			Assert.False(ud.CheckRnrAward);
			call(data.Initialize())();
			// A second Initialize adds nothing once CheckRnrAward has been cleared.
			Assert.Equal(coins + 100, ud.Coins, 2);
		})));
		// Live.Output holds everything printed by the inner run.
		Assert.DoesNotContain("exception:", Live.Output.ToString());
		Assert.Contains("log: Round 'n Round installation coins awarded!", Live.Output.ToString());
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
	}
}
