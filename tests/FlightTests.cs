/*
 * Tests the flight by running scripted game sessions and reading the text log, where each show
 * command prints a path and its text. Play.Run plays a whole script, optionally on a saved data
 * folder. Live.Run mixes script strings with Actions that reach into the running game to read
 * positions, change upgrades or damage parts, and Live.Take cuts the log into phases that are
 * checked one by one. The helpers build watch loops, reduce the log to the texts a path showed,
 * filter it by prefix and check that one line comes after another.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class FlightTests
{
	/// <summary>
	/// Opens the mission screen, waits 20 seconds there and launches; scripts append their own
	/// waits.
	/// </summary>
	public const string Launch = "click HudCanvas/Main/Mission\nwait 20\nclick HudCanvas/Main/Launch\n";

	// Commands that look at PATHS every STEP seconds for SECONDS.
	public static string Watch(double seconds, double step, params string[] paths)
	{
		StringBuilder b = new StringBuilder();
		// Rounds seconds/step: Watch(19, 0.25) gives 76 waits, each followed by a show of every
		// path; the step is written in invariant culture, so 0.25 never prints as 0,25.
		for (int i = 0; i < Math.Round(seconds / step); i++)
			b.Append("wait " + step.ToString(CultureInfo.InvariantCulture) + "\n" + string.Concat(paths.Select(p => "show " + p + "\n")));
		return b.ToString();
	}

	// The texts shown at PATH, in order, each change once.
	public static List<string> Seen(string output, string path)
	{
		List<string> seen = new List<string>();
		// Each line starting with path + ": " gives its text; a text equal to the last one kept is
		// skipped, so a popup seen over many watches counts once, yet a text that comes back after
		// another is added again.
		foreach (string line in output.Split('\n').Where(l => l.StartsWith(path + ": ", StringComparison.Ordinal)))
			if (seen.Count == 0 || seen[seen.Count - 1] != line.Substring(path.Length + 2))
				seen.Add(line.Substring(path.Length + 2));
		return seen;
	}

	static float[] Values(string output, string path)
	{
		// Strips commas and leading +, x and spaces before parsing: "+1,234" gives 1234 and "x 2"
		// gives 2.
		return Seen(output, path).Select(v => float.Parse(v.Replace(",", "").TrimStart('+', 'x', ' '), CultureInfo.InvariantCulture)).ToArray();
	}

	public static string Lines(string output, params string[] prefixes)
	{
		// Keeps the lines starting with any of the prefixes, each with its newline, so a Contains
		// over several consecutive kept lines can match.
		return string.Concat(output.Split('\n').Where(l => prefixes.Any(p => l.StartsWith(p, StringComparison.Ordinal))).Select(l => l + "\n"));
	}

	static void Before(string output, string first, string then)
	{
		int i = output.IndexOf(first, StringComparison.Ordinal);
		Assert.True(i >= 0, "missing: " + first);
		// then must start after the first occurrence of first; a missing then gives -1 and fails.
		Assert.True(output.IndexOf(then, i, StringComparison.Ordinal) > i, "missing after " + first + ": " + then);
	}

	static Rocket Rocket()
	{
		return GameObject.FindWithTag("Player").GetComponent<Rocket>();
	}

	public static Action Upgrade(int hull)
	{
		return () =>
		{
			// Calls UpgradePart hull - 1 times: Upgrade(3) upgrades twice, and the saved hull then
			// reads Level 3.
			for (int i = 1; i < hull; i++)
				Live.Global.UserData.RocketUpgrade.UpgradePart("Hull");
		};
	}

	[Fact]
	public void Job6_LoadingShowsHintAndBannerThenFlightWithUpgradesSaved()
	{
		if (Live.Elsewhere(this))
			return;
		string data = null;
		// Upgrade(3) runs inside the session before the launch, and the data path is kept so the
		// later Play.Run starts on what was saved.
		string o = Live.Run("click HudCanvas/Main/Mission", "wait 20", Upgrade(3), "click HudCanvas/Main/Launch", "wait 0.1", "show HudCanvas", "wait 3",
			(Action)(() => data = Engine.DataPath));
		string loading = o.Substring(o.IndexOf("scene: Loading\n", StringComparison.Ordinal));
		// Anchored at the Loading scene: the banner, the title and a hint of any text must come in
		// this order, before GamePlay.
		Assert.Matches("^scene: Loading\nad: banner shown\nHudCanvas/Title: LOADING...\nHudCanvas/Hint: .+\nscene: GamePlay\n", loading);
		o = Play.Run("click HudCanvas/Main/Mission\nwait 1\ntap Rocket/Meshes/Hull\nshow HudCanvas/Main/Bottom/Level\n", data);
		Assert.Contains("HudCanvas/Main/Bottom/Level: Level 3\n", o);
	}

	[Fact]
	public void Job7_MoonMissionFlightResultsBackAndTweet()
	{
		string data = Play.NewData();
		// Launch, check the bottom bar, watch the popups through the countdown, pause and resume,
		// then watch 70 seconds of flight and results, tweet and go back.
		string o = Play.Run(Launch + "wait 3.5\nshow HudCanvas/Bottom\n" + Watch(19, 0.25, "Ui/InfoPopUp") + "wait 3\nshow HudCanvas/Bottom\n" +
			"key Escape\nwait 1\nshow HudCanvas\nclick HudCanvas/Pause/Resume\nwait 1\n" + Watch(70, 0.5, "Ui/InfoPopUp", "HudCanvas/Bottom", "Ui/Results") +
			"show HudCanvas/Back\nshow HudCanvas/Tweet\nclick HudCanvas/Tweet\nclick HudCanvas/Back\nwait 3\nshow HudCanvas/Main/Coins\n", data);
		List<string> pops = Seen(o, "Ui/InfoPopUp/Text");
		// Only the first ten distinct popup texts are compared; the backslash followed by n is
		// written that way in the log.
		Assert.Equal(new[] { "Your Mission", "Reach\\nthe Moon", "To steer\\nthe rocket", "Tilt\\nyour device", "Are you\\nReady?", "Launch 1", "3", "2", "1",
			"Lift off!" }, pops.Take(10));
		// Three beeps count down, then the engine start, the banner hide and the engine loop come
		// on consecutive sound and ad lines.
		Assert.Contains("sound: Beep\nsound: Beep\nsound: Beep\nsound: EngineStart\nad: banner hidden\nsound: Engine\n", Lines(o, "sound: ", "ad: "));

		float[] fuel = Values(o, "HudCanvas/Bottom/Meter/Fuel"), speed = Values(o, "HudCanvas/Bottom/Meter/Speed");
		float[] miles = Values(o, "HudCanvas/Bottom/Meter/Speed/Distance");
		Assert.True(fuel[0] == 100 && fuel[1] < 100 && fuel.Last() < fuel[1], "fuel does not fall");
		Assert.True(speed[0] == 0 && speed[1] > 10 && miles[0] == 0 && miles.Max() > miles[1] && miles[1] > 0, "speed or distance do not rise");
		Assert.Contains("HudCanvas/Pause/Text: PAUSED\nHudCanvas/Pause/Resume/Text: RESUME\n", o);
		Assert.Contains(Values(o, "HudCanvas/Bottom/Health"), h => h < 100);
		Before(o, "Ui/InfoPopUp/Text: Out of fuel!", "HudCanvas/Bottom/SelfDestruct/Text: SELF DESTRUCT");
		Before(o, "sound: Explosion000", "Ui/InfoPopUp/Text: Mission\\nFailed");

		// The doubled backslashes match the backslash-n written in the popup text; commas in
		// numbers like 12,345 are removed before parsing.
		int miles2 = int.Parse(Regex.Match(o, "Distance\\\\n([\\d,]+) miles").Groups[1].Value.Replace(",", ""));
		int coins = int.Parse(Regex.Match(o, "Collected\\\\n([\\d,]+) coins").Groups[1].Value.Replace(",", ""));
		Assert.True(coins > 0, "no coins collected");
		// Each collected coin plays exactly one Coin sound.
		Assert.Equal(o.Split('\n').Count(l => l == "sound: Coin"), coins);
		// The award is miles/1000 in integer division plus coins: 12,345 miles and 20 coins give
		// "+32", the last value the Awarded field shows.
		Assert.Equal("+" + (miles2 / 1000 + coins), Seen(o, "Ui/Results/Summary/Awarded/Value").Last());
		Assert.Contains("Ui/Results/Summary/Full/Launch: Launch 1\n", o);
		Assert.Contains("Ui/Results/Summary/Full/Distance/Value: " + miles2.ToString("n0", CultureInfo.InvariantCulture) + "\n", o);
		Assert.Contains("Ui/Results/Summary/Full/Coins/Value: " + coins + "\n", o);
		Assert.Contains("Ui/Results/Summary/Full/ComboHit/Value: x 0\n", o);
		Assert.Contains("HudCanvas/Back/Text: BACK\nHudCanvas/Tweet/Text: TWEET\n", o);
		Assert.Contains("share: Download and play ROCKET CRAZE 3D", o);
		Assert.Contains("share: image RocketCraze3D.png\n", o);
		Before(o, "ad: interstitial shown", "scene: RocketUpgrade");
		// The laboratory's coin total ends equal to the award, here and again in the next start on
		// the same data.
		Assert.EndsWith("HudCanvas/Main/Coins: " + (miles2 / 1000 + coins) + "\n", o);
		Assert.DoesNotContain("exception:", o);

		o = Play.Run("show HudCanvas/Main/Mission/Launch\nclick HudCanvas/Main/Mission\nwait 1\nshow HudCanvas/Main/Coins\n", data);
		Assert.Contains("HudCanvas/Main/Mission/Launch: Launch 2\n", o);
		Assert.Contains("HudCanvas/Main/Coins: " + (miles2 / 1000 + coins) + "\n", o);
	}

	// A hull-4 rocket: tilt (or, with INPUT JOYSTICK, axis Horizontal) turns it; the left half of the screen (or the joystick up)
	// fires the boosters on nitro; the right half (or Fire1) shoots and spends ammo.
	[Fact]
	public void TiltTurnsTouchesBoostAndShoot()
	{
		if (!Live.Elsewhere(this))
			SteerBoostShoot(false);
	}

	[Fact]
	public void JoystickTurnsBoostsAndFire1Shoots()
	{
		if (!Live.Elsewhere(this))
			SteerBoostShoot(true);
	}

	static void SteerBoostShoot(bool joystick)
	{
		// x is taken 36 seconds into the flight; moved is how far the rocket went sideways during
		// the one second of steering.
		float x = 0, moved = 0;
		List<string> phase = new List<string>();
		Action take = () => phase.Add(Live.Take());
		// With joystick, the Settings Input button is clicked first to switch the input. phase[0]
		// is taken before boosting, phase[1] after the boost and phase[2] after the shots.
		Live.Run(joystick ? "click HudCanvas/Main/Settings\nwait 0.5\nclick HudCanvas/Settings/Input\nclick HudCanvas/Back\nwait 0.5" : "wait 0",
			"click HudCanvas/Main/Mission", "wait 20", Upgrade(4), "click HudCanvas/Main/Launch", "wait 36", (Action)(() => x = Rocket().transform.position.x),
			joystick ? "axis Horizontal -1" : "tilt 0.5", "wait 1", (Action)(() => moved = Rocket().transform.position.x - x),
			joystick ? "axis Horizontal 0" : "tilt 0", "show HudCanvas/Bottom", take, joystick ? "axis Vertical 1" : "touch 100 600", "wait 1",
			joystick ? "axis Vertical 0" : "touch", "show HudCanvas/Bottom", take, joystick ? "button Fire1 1" : "touch 600 600", "wait 1",
			joystick ? "button Fire1 0" : "touch", "show HudCanvas/Bottom", take);
		// Tilt 0.5 must move the rocket right by more than 1, and axis Horizontal -1 must move it
		// left by more than 1.
		Assert.True(joystick ? moved < -1 : moved > 1, "not turned: " + moved);
		Assert.Contains("HudCanvas/Bottom/Meter/Nitro: 100\n", phase[0]);
		Assert.Contains("sound: Booster\n", phase[1]);
		Assert.True(Values(phase[1], "HudCanvas/Bottom/Meter/Nitro")[0] < 100, "no nitro spent");
		// Boosting leaves the ammo count unchanged; only the shots in phase[2] lower it.
		Assert.Equal(Values(phase[0], "HudCanvas/Bottom/Ammo/Text"), Values(phase[1], "HudCanvas/Bottom/Ammo/Text"));
		Assert.Contains("sound: Laser001\n", phase[2]);
		Assert.True(Values(phase[2], "HudCanvas/Bottom/Ammo/Text")[0] < Values(phase[1], "HudCanvas/Bottom/Ammo/Text")[0], "no ammo spent");
		Assert.DoesNotContain("exception:", string.Concat(phase));
	}

	// A collision hurts the hull and the parts it meets; a part's binding takes its share of the damage; a lost part is announced
	// (a wing less steers less); losing every fuel tank cripples the rocket: critical damage, then the self-destruct button.
	[Fact]
	public void HitsDamagePartsLostPartsAreAnnouncedAndCripple()
	{
		if (Live.Elsewhere(this))
			return;
		Rocket rocket = null;
		RocketPartBase wing = null;
		float steer = 0, before = 0, once = 0, after = 0;
		List<string> phase = new List<string>();
		Action take = () => phase.Add(Live.Take());
		// The rocket's parts under tMeshes, leaving out the one named Heat.
		Func<IEnumerable<RocketPartBase>> parts = () => rocket.tMeshes.GetComponentsInChildren<RocketPartBase>().Where(p => p.name != "Heat");
		Live.Run(Launch, "wait 30", (Action)(() =>
		{
			rocket = Rocket();
			Assert.All(parts(), p => Assert.Equal(100, p.health));
			// A live plane is put one unit along the rocket's up direction to force a collision
			// within the next 0.2 seconds.
			EntityController plane = GameObject.Find("World/Main").GetComponentsInChildren<EntityController>()
				.First(e => e.name == "Plane000" && e.entity != null);
			plane.transform.position = rocket.transform.position + rocket.transform.up;
			take();
		}), "wait 0.2", "show HudCanvas/Bottom/Health", take, (Action)(() =>
		{
			Assert.Contains(parts(), p => p.health < 100);
			wing = parts().Where(p => p.name == "Wing").OrderBy(p => p.health).Last();
			steer = rocket.GetSteer();
			before = wing.health;
			wing.Damage(50);
			once = wing.health;
			Assert.NotNull(wing.transform.parent);
			// A further 100 must destroy it: the wing is detached from its parent and announced.
			wing.Damage(100);
		}), Watch(2, 0.25, "Ui/InfoPopUp"), take, (Action)(() =>
		{
			after = rocket.GetSteer();
			parts().First(p => p.name == "FuelTank").Damage(1000);
		}), Watch(2, 0.25, "Ui/InfoPopUp"), (Action)(() => parts().First(p => p.name == "FuelTank").Damage(1000)),
			Watch(8, 0.25, "Ui/InfoPopUp", "HudCanvas/Bottom"), take, "click HudCanvas/Bottom/SelfDestruct", Watch(6, 0.5, "Ui/InfoPopUp"), take);

		Assert.Contains("sound: Clang\n", phase[1]);
		Assert.True(Values(phase[1], "HudCanvas/Bottom/Health")[0] < 100, "health did not fall");
		// 50 × (1 − 0.99 / 7) ≈ 42.93, so a wing at 80 drops to about 37.07, checked to three
		// decimals.
		Assert.Equal(before - 50 * (1 - 0.99f / 7), once, 3);
		Assert.Null(wing.transform.parent);
		Assert.Equal("Wing\\nLOST!", Seen(phase[2], "Ui/InfoPopUp/Text").Single());
		// Steering after the wing is lost is two thirds of what it was before, to four decimals.
		Assert.Equal(steer * 2 / 3, after, 4);
		// Seen collapses consecutive equal texts, so one Fuel Tank entry stands for the tanks lost
		// in this phase, followed by Critical damage.
		Assert.Equal(new[] { "Fuel Tank\\nLOST!", "Critical\\ndamage" }, Seen(phase[3], "Ui/InfoPopUp/Text"));
		Assert.DoesNotContain("HudCanvas/Bottom/Meter/Fuel:", phase[3]);
		Before(phase[3], "Ui/InfoPopUp/Text: Critical\\ndamage", "HudCanvas/Bottom/SelfDestruct/Text: SELF DESTRUCT");
		Assert.Contains("sound: Explosion000\n", phase[4]);
		Assert.Contains("Mission\\nFailed", Seen(phase[4], "Ui/InfoPopUp/Text"));
		Assert.DoesNotContain("exception:", string.Concat(phase));
	}

	// The coins awarded are the miles flown in thousands plus the coins collected (burst from the enemies shot too), times the best
	// combo: two planes shot down in a row make "Combo Hit x 2", then the rocket blows up as self-destruct does; the laboratory gets the coins.
	[Fact]
	public void CoinsAwardedAreMilesAndCollectedCoinsTimesCombo()
	{
		if (Live.Elsewhere(this))
			return;
		// Every part goes to level 7 before launch. 36 seconds in, two live planes are put 18 and
		// 26 units along the rocket's up direction and stopped, then the right half is touched for
		// 3 seconds to shoot them.
		string o = Live.Run("click HudCanvas/Main/Mission", "wait 20", (Action)(() =>
			{
				UserData ud = Live.Global.UserData;
				foreach (string part in ud.RocketUpgrade.PartLevel.Keys.ToList())
					ud.RocketUpgrade.PartLevel[part] = 7;
			}), "click HudCanvas/Main/Launch", "wait 36", (Action)(() =>
			{
				Transform rocket = Rocket().transform;
				EntityController[] planes = GameObject.Find("World/Main").GetComponentsInChildren<EntityController>()
					.Where(e => e.name == "Plane000" && e.entity != null).Take(2).ToArray();
				for (int i = 0; i < planes.Length; i++)
				{
					planes[i].transform.position = rocket.position + rocket.up * (18 + 8 * i);
					planes[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
				}
			}), "touch 600 600", Watch(3, 0.1, "Ui/ComboHit"), "touch", (Action)(() => Rocket().Explode()), Watch(70, 0.5, "Ui/InfoPopUp", "Ui/Results/Summary"),
			"click HudCanvas/Back", "wait 3", "show HudCanvas/Main/Coins");
		Assert.Equal(new[] { "x1", "x2" }, Seen(o, "Ui/ComboHit/Count"));
		List<string> pops = Seen(o, "Ui/InfoPopUp/Text");
		int miles = int.Parse(Regex.Match(string.Join("|", pops), "Distance\\\\n([\\d,]+) miles").Groups[1].Value.Replace(",", "")) / 1000;
		int coins = int.Parse(Regex.Match(string.Join("|", pops), "Collected\\\\n([\\d,]+) coins").Groups[1].Value.Replace(",", ""));
		Assert.Contains("Combo Hit\\nx 2", pops);
		Assert.True(coins >= 6, "the coins burst from the planes were not collected");
		Assert.Equal(o.Split('\n').Count(l => l == "sound: Coin"), coins);
		// The Awarded field counts up through miles, then miles plus coins, then that doubled by
		// the x2 combo: 12 miles and 8 coins give 12, 20, 40.
		Assert.Equal(new float[] { miles, miles + coins, (miles + coins) * 2 }, Values(o, "Ui/Results/Summary/Awarded/Value"));
		Assert.Contains("Ui/Results/Summary/Full/ComboHit/Value: x 2\n", o);
		Assert.EndsWith("HudCanvas/Main/Coins: " + (miles + coins) * 2 + "\n", o);
		Assert.DoesNotContain("exception:", o);
	}

	// The world shows each entity only within its height range (in % of the world's height), takes its objects from the pools
	// (asteroids set up to fall), and the Global pool hands each coin out once.
	[Fact]
	public void WorldPlacesEntitiesByHeightFromThePools()
	{
		if (Live.Elsewhere(this))
			return;
		BuildScene world = null;
		List<Transform>[] near = new List<Transform>[2];
		// Two test heights; at each, the rocket is placed at x 0, and the active objects within
		// 200 units of that height are collected.
		float[] heights = { 2000, 7500 };
		List<GameObject> coins = new List<GameObject>();
		Func<int, Action> raise = i => () => Rocket().transform.position = new Vector3(0, heights[i], 0);
		Func<int, Action> look = i => () =>
		{
			world = GameObject.Find("World/Main").GetComponent<BuildScene>();
			Transform[] pooled = world.transform.Cast<Transform>().Concat(GameObject.Find("Global/Pool").transform.Cast<Transform>()).ToArray();
			near[i] = pooled.Where(t => t.gameObject.activeSelf && Mathf.Abs(t.position.y - heights[i]) < 200).ToList();
		};
		Live.Run(Launch, "wait 40", (Action)(() =>
		{
			Pool pool = GameObject.FindWithTag("Pool").GetComponent<Pool>();
			// Fetches coins until Fetch gives null or 200 are held, then returns them all; the
			// last check finds no coin fetched twice.
			for (GameObject coin; (coin = pool.Fetch("Coin")) != null && coins.Count < 200;)
				coins.Add(coin);
			coins.ForEach(c => c.GetComponent<PoolItem>().ReturnToPool());
		}), raise(0), "wait 0.5", look(0), raise(1), "wait 0.5", look(1));
		// begin and end are scaled by 100 and widened by 50: begin 15 and end 30 accept heights
		// from 1450 to 3050.
		Func<Transform, float, bool> fits = (t, y) => world.prefabs.Any(e => e.prefab.name == t.name && y > e.begin * 100 - 50 && y < e.end * 100 + 50);
		for (int i = 0; i < 2; i++)
		{
			Assert.True(near[i].Count > 3, "too few entities at " + heights[i]);
			Assert.All(near[i], t => Assert.True(fits(t, t.position.y), t.name + " at " + t.position.y));
			// At least one entity near each height would not fit at the other height, so the two
			// sets differ by range.
			Assert.Contains(near[i], t => !fits(t, heights[1 - i]));
		}
		// Asteroids near 7500 fall faster than 10 downwards, and at least one is there.
		Assert.All(near[1].Where(t => t.name == "Asteroid000"), t => Assert.True(t.GetComponent<Rigidbody>().velocity.y < -10, "an asteroid does not fall"));
		Assert.Contains(near[1], t => t.name == "Asteroid000");
		Assert.Equal(coins.Count, coins.Distinct().Count());
	}

	// A fully upgraded rocket, launched with its guns firing and not steered, reaches the moon.
	[Fact]
	public void Job8_AFullyUpgradedRocketLandsOnTheMoonAndTheMenuShowsLanded()
	{
		if (Live.Elsewhere(this))
			return;
		string data = null;
		// Signs in first for the achievement and maxes every part and binding plus Lightning. It
		// then launches with the right half held to keep shooting and, after 150 seconds, watches
		// for 40 more.
		string o = Live.Run("click HudCanvas/Main/GoogleGames", "wait 3", "click HudCanvas/Main/Mission", "wait 20", (Action)(() =>
			{
				UserData.RocketUpgrades upgrades = Live.Global.UserData.RocketUpgrade;
				foreach (string part in upgrades.PartLevel.Keys.ToList())
					upgrades.PartLevel[part] = upgrades.BindingLevel[part] = 7;
				upgrades.OtherLevel["Lightning"] = 7;
			}), "click HudCanvas/Main/Launch", "touch 600 600", "wait 150", Watch(40, 0.5, "CameraMain/InfoPopUp", "HudCanvas"), "touch",
			"click HudCanvas/Back", "wait 1", "show HudCanvas/Main/Mission/Launch", (Action)(() => data = Engine.DataPath));
		string moon = o.Substring(o.IndexOf("scene: MoonLanding\n", StringComparison.Ordinal));
		Assert.Contains("social: achievement YOUR_ACHIEVEMENT_ID_MOON_LANDING 100%\n", moon);
		Before(moon, "CameraMain/InfoPopUp/Text: Mission\\nSuccess!", "HudCanvas/Text: It took you 1 launches\\nto get to the moon.");
		Assert.Contains("HudCanvas/Back/Text: BACK\n", moon);
		// Among the scene, ad and main menu lines, the session ends back in the menu with the
		// banner shown and the Landed label.
		Assert.EndsWith("scene: MainMenu\nad: banner shown\nHudCanvas/Main/Mission/Launch: Landed at 1 launch\n", Lines(o, "scene: ", "ad: ", "HudCanvas/Main/"));
		Assert.DoesNotContain("exception:", o);
		// A new start on the saved data still shows the landing.
		Assert.Contains("HudCanvas/Main/Mission/Launch: Landed at 1 launch\n", Play.Run("show HudCanvas/Main/Mission/Launch\n", data));
	}

	// The aim sphere keeps its target while another collider leaves it, and loses it when the target leaves.
	[Fact]
	public void TargetingSphereForgetsOnlyTheTargetThatLeaves()
	{
		Engine.Reset();
		GunTargetingSphere sphere = new GameObject("Ufo001").AddComponent<GunTargetingSphere>();
		Collider hull = new GameObject("Hull").AddComponent<BoxCollider>(), cloud = new GameObject("Cloud").AddComponent<BoxCollider>();
		// Cloud enters, then Hull, then Cloud leaves: the target stays Hull; once Hull leaves,
		// nothing is aimed at.
		sphere.SendMessage("OnTriggerEnter", cloud);
		sphere.SendMessage("OnTriggerEnter", hull);
		sphere.SendMessage("OnTriggerExit", cloud);
		Assert.Same(hull.transform, sphere.GetTarget());
		sphere.SendMessage("OnTriggerExit", hull);
		Assert.False(sphere.Aimed());
	}

	// A value between two numbers follows its curve, a straight line when none is given.
	[Fact]
	public void TwoValuesWithoutACurveAreLinear()
	{
		// 5 + (10 − 5) × 0.5 = 7.5.
		Assert.Equal(7.5f, new TwoValuesCurved(5, 10).GetValueAt(0.5f), 4);
	}
}
