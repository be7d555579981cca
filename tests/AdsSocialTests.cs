/*
 * Checks ads and social reports by running scripted game sessions and matching log lines by
 * prefix, such as "ad: ", "social: ", "sound: " and "scene: ". Play.Run plays a whole script,
 * optionally on a data folder kept between starts and with a billing answer from
 * LaboratoryTests.Paid. Live.Run mixes script strings with Actions run inside the game. One test
 * drives Ads directly through two Partner doubles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class AdsSocialTests
{
	const string Flight = "click HudCanvas/Main/Mission\nwait 20\nclick HudCanvas/Main/Launch\nwait 90\n";

	/// <summary>
	/// Keeps every log line that starts with prefix, compared ordinally and in order, as an array
	/// so Assert.Equal can match it to an expected list.
	/// </summary>
	static string[] Lines(string output, string prefix)
	{
		return output.Split('\n').Where(l => l.StartsWith(prefix, StringComparison.Ordinal)).ToArray();
	}

	[Fact]
	public void Job11_BannerInMenusHiddenInFlightInterstitialMutesSound()
	{
		string o = Play.Run("click HudCanvas/Main/Mission\nwait 20\nclick HudCanvas/Main/Launch\nwait 25\nkey Escape\nwait 1\n" +
			"click HudCanvas/Pause/Resume\nwait 80\nclick HudCanvas/Back\nwait 3\n");
		// Banners alternate strictly, each show followed by a hide before the next show, and the
		// interstitial pair comes only after the fourth hide.
		Assert.Equal(new[] { "ad: banner shown", "ad: banner hidden", "ad: banner shown", "ad: banner hidden", "ad: banner shown",
			"ad: banner hidden", "ad: banner shown", "ad: banner hidden", "ad: interstitial shown", "ad: interstitial closed" }, Lines(o, "ad: "));
		Assert.Contains("sound: EngineStart\nad: banner hidden\n", o);
		// From the interstitial on: until it closes, the scene changes to RocketUpgrade with no
		// sound or music, and the Moon music starts only after it closes.
		string open = o.Substring(o.IndexOf("ad: interstitial shown", StringComparison.Ordinal));
		int closed = open.IndexOf("ad: interstitial closed", StringComparison.Ordinal);
		Assert.Contains("scene: RocketUpgrade", open.Substring(0, closed));
		Assert.DoesNotContain("sound: ", open.Substring(0, closed));
		Assert.DoesNotContain("music: ", open.Substring(0, closed));
		Assert.Contains("music: Moon", open.Substring(closed));
	}

	[Fact]
	public void FullVersionOwned_NextStartShowsNoAdsAndFlies()
	{
		string data = Play.NewData();
		// The first start buys the full version, with full_ver answered paid, and quits, saving
		// into data; the second start uses the same folder and the same billing answer.
		Play.Run("click HudCanvas/Main/Mission\nwait 20\nclick HudCanvas/Main/Shop/FullVersion\nquit\n", data, LaboratoryTests.Paid("full_ver"));
		string o = Play.Run("click HudCanvas/Main/Mission\nwait 1\nclick HudCanvas/Main/Shop/FullVersion\nclick HudCanvas/Main/Launch\nwait 90\nshow HudCanvas\n" +
			"click HudCanvas/Back\nwait 3\n", data, LaboratoryTests.Paid("full_ver"));
		Assert.Empty(Lines(o, "ad: "));
		Assert.Contains("HudCanvas/Back/Text: BACK\n", o);
		Assert.EndsWith("scene: RocketUpgrade\nsound: Swosh\n", o);
		Assert.DoesNotContain("exception:", o);
	}

	[Fact]
	public void Job12_GoogleGamesSignsInShowsScoresAndSignsInAgainAtNextStart()
	{
		string data = Play.NewData();
		string o = Play.Run("click HudCanvas/Main/GoogleGames\nwait 3\nshow HudCanvas/Main/GoogleGames\n" + Flight +
			"click HudCanvas/Back\nwait 30\nclick HudCanvas/Main/Back\nwait 1\nclick HudCanvas/Main/Survival\nwait 120\nclick HudCanvas/Back\nwait 3\n" +
			"click HudCanvas/Main/GoogleGames\nquit\n", data);
		Assert.Contains("social: signed in\n", o);
		Assert.Contains("HudCanvas/Main/GoogleGames/Text: SCORES\n", o);
		Assert.Contains("social: achievement YOUR_ACHIEVEMENT_ID_ROCKET_LAUNCH 100%\n", o);
		Match score = Regex.Match(o, "social: score (\\d+) on YOUR_LEADERBOARD_ID_SURVIVAL\n");
		Assert.True(score.Success, "no survival score reported");
		// Click sounds are removed first so the log ends on the leaderboard listing, with the
		// player first at the score reported above.
		Assert.EndsWith("social: leaderboards\nsocial: YOUR_LEADERBOARD_ID_SURVIVAL 1. Player " + score.Groups[1].Value + "\n", o.Replace("sound: Click\n", ""));

		o = Play.Run("wait 1\nshow HudCanvas/Main/GoogleGames\n", data);
		Assert.Contains("social: signed in\n", o);
		Assert.Contains("HudCanvas/Main/GoogleGames/Text: SCORES\n", o);
	}

	[Fact]
	public void NotSignedIn_FlightRunsOnWithoutReports()
	{
		string o = Play.Run(Flight + "show Ui/Results/Summary\n");
		Assert.Contains("Ui/Results/Summary/Full/Launch: Launch 1\n", o);
		Assert.Empty(Lines(o, "social: "));
		Assert.DoesNotContain("exception:", o);
	}

	/// <summary>
	/// AdsBase double: each show attempt logs its id and kind, works decides whether the attempt
	/// succeeds, and a banner is visible only after a working show until it is hidden.
	/// </summary>
	class Partner : AdsBase
	{
		public string id;
		public bool works = true;
		public List<string> log;
		bool shown;

		public override bool ShowBanner()
		{
			log.Add(id + " banner");
			shown = works;
			return works;
		}

		public override void HideBanner()
		{
			shown = false;
		}

		public override bool IsBannerVisible
		{
			get { return shown; }
		}

		public override bool ShowInterstitial()
		{
			log.Add(id + " interstitial");
			return works;
		}
	}

	// Banners move to the next partner after each hide and skip a failing one; an interstitial shows once the
	// running total from 0.5 reaches 1, from the next partner when one fails, and the total is kept when all fail.
	[Fact]
	public void AdsRotatePartnersAndCountTheInterstitialTotal()
	{
		Engine.Reset();
		GameObject go = new GameObject("Ads");
		Ads ads = go.AddComponent<Ads>();
		List<string> log = new List<string>();
		Partner a = go.AddComponent<Partner>(), b = go.AddComponent<Partner>();
		a.id = "A";
		b.id = "B";
		a.log = b.log = log;
		ads.Init(true);
		// Init(true) runs first; the private ads field is then replaced by reflection, so the
		// rotation runs over A and B only.
		typeof(Ads).GetField("ads", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ads, new AdsBase[] { a, b });

		// Trace: the first show logs A; the second logs nothing while A's banner is visible; after
		// the hide B shows; with A failing, A then B are tried; with both failing, A then B again,
		// six entries in all.
		ads.ShowBottomBanner();
		ads.ShowBottomBanner();
		ads.HideBottomBanner();
		ads.ShowBottomBanner();
		ads.HideBottomBanner();
		a.works = false;
		ads.ShowBottomBanner();
		ads.HideBottomBanner();
		b.works = false;
		ads.ShowBottomBanner();
		Assert.Equal(new[] { "A banner", "B banner", "A banner", "B banner", "A banner", "B banner" }, log);

		log.Clear();
		a.works = b.works = true;
		// From 0.5: adding 0.25 gives 0.75 and shows nothing, the next 0.25 reaches 1 and A shows;
		// then one 0.5 shows nothing and a second shows A again.
		ads.ShowInterstitial(0.25f);
		Assert.Empty(log);
		ads.ShowInterstitial(0.25f);
		ads.ShowInterstitial(0.5f);
		Assert.Equal(new[] { "A interstitial" }, log);
		ads.ShowInterstitial(0.5f);
		a.works = false;
		// A fails, so B shows; with both failing, B then A are tried and the total is kept, so a
		// call adding 0 still tries: B fails and A shows.
		ads.ShowInterstitial(1);
		b.works = false;
		ads.ShowInterstitial(1);
		a.works = true;
		ads.ShowInterstitial(0);
		Assert.Equal(new[] { "A interstitial", "A interstitial", "A interstitial", "B interstitial", "B interstitial", "A interstitial",
			"B interstitial", "A interstitial" }, log);
	}

	// Reports reach the platform only when signed in; an achievement is reported once, a score only when it beats the last.
	[Fact]
	public void SocReportsOnceAndOnlyBetterScores()
	{
		if (Live.Elsewhere(this))
			return;
		string before = null, after = null;
		// Reports the moon landing twice, two frames apart, then survival scores 500, 300 and 700,
		// 150 frames apart; 300 is below 500 and must not be reported.
		Action report = () =>
		{
			Soc soc = Live.Global.Social;
			soc.ReportAchievement(Soc.AchievementMoonLanding);
			Live.Frames(2);
			soc.ReportAchievement(Soc.AchievementMoonLanding);
			foreach (long score in new long[] { 500, 300, 700 })
			{
				soc.ReportScore(Soc.LeaderboardSurvival, score);
				Live.Frames(150);
			}
		};
		// The report runs once before the GoogleGames click and once after; in each Action the
		// first Take's result is dropped, so before and after hold only that report's output.
		Live.Run("wait 1", (Action)(() => { Live.Take(); report(); before = Live.Take(); }), "click HudCanvas/Main/GoogleGames", "wait 3",
			(Action)(() => { Live.Take(); report(); after = Live.Take(); }));
		Assert.Empty(Lines(before, "social: "));
		Assert.DoesNotContain("exception:", before);
		Assert.Equal(new[] { "social: achievement YOUR_ACHIEVEMENT_ID_MOON_LANDING 100%", "social: score 500 on YOUR_LEADERBOARD_ID_SURVIVAL",
			"social: score 700 on YOUR_LEADERBOARD_ID_SURVIVAL" }, Lines(after, "social: "));
	}
}
