/*
 * Tests the laboratory, where rocket parts are bought and upgraded, through scripted sessions
 * whose log lines are located by index to check their order. Paid sets the billing answer for one
 * start, and Hold presses the part upgrade button for a given number of seconds, releases it and
 * shows the main panel.
 */
using System;
using UnityEngine;
using Xunit;

public class LaboratoryTests
{
	/// <summary>
	/// {0} is the hold time in seconds; the release comes after the wait, and the final show prints
	/// the whole main panel.
	/// </summary>
	const string Hold = "press HudCanvas/Main/Bottom/PartUpgrade\nwait {0}\nrelease HudCanvas/Main/Bottom/PartUpgrade\nshow HudCanvas/Main";

	// The billing stand-in answers paid for these SKUs in this start only.
	public static Action<Func<string, Type>> Paid(params string[] skus)
	{
		// type looks up a game type by name; OpenIAB's static Store field receives a predicate
		// over SKUs, so any SKU not listed is answered unpaid.
		return type => type("OnePF.OpenIAB").GetField("Store").SetValue(null, (Func<string, bool>)(sku => Array.IndexOf(skus, sku) >= 0));
	}

	static int At(string output, string line)
	{
		// Looks for the whole line with its newline, so a longer line that merely begins with it
		// does not count; a missing line fails the test.
		int i = output.IndexOf(line + "\n", StringComparison.Ordinal);
		Assert.True(i >= 0, "missing: " + line);
		return i;
	}

	[Fact]
	public void Job4_HintsBlockThenUpgradeRebuildsLaunchAndBack()
	{
		string o = Play.Run("click HudCanvas/Main/Mission\nwait 1\nshow Ui/InfoPopUp\ntap Rocket/Meshes/Hull\nshow HudCanvas/Main/Bottom\n" +
			"click HudCanvas/Main/Launch\nwait 20\nclick HudCanvas/Main/Shop/Coins1\nshow HudCanvas/Main/Coins\n" +
			"tap Rocket/Meshes/Hull\nshow HudCanvas/Main/Bottom\nshow Rocket/Meshes/Hull\n" + string.Format(Hold, 2.5) +
			"\nclick HudCanvas/Main/Back\nwait 1\nclick HudCanvas/Main/Mission\nwait 2\nclick HudCanvas/Main/Launch\nwait 4\n", null, Paid("coins_1"));
		At(o, "Ui/InfoPopUp/Text: Welcome\\nat the\\nlaboratory");
		At(o, "player: HudCanvas/Main/Launch is disabled");
		int coins = At(o, "HudCanvas/Main/Coins: 250");
		// Level 1 must first appear after the coin purchase, so the hull tap made while the intro
		// hints showed did not select the part.
		Assert.True(At(o, "HudCanvas/Main/Bottom/Level: Level 1") > coins, "a tap during the intro hints selected the part");
		At(o, "HudCanvas/Main/Bottom/Price: 100");
		At(o, "PlatformBase/Rocket/Meshes/Hull/Selector/Percent: 0%");
		// The siren plays before the level reaches 2.
		Assert.True(At(o, "HudCanvas/Main/Bottom/Level: Level 2") > At(o, "sound: Siren"));
		// After the completion reaches 1%, the Back and Mission clicks lead through MainMenu,
		// RocketUpgrade, Loading and GamePlay, in that order.
		string back = o.Substring(At(o, "HudCanvas/Main/Completion: 1%"));
		Assert.True(At(back, "scene: MainMenu") < At(back, "scene: RocketUpgrade"));
		Assert.True(At(back, "scene: RocketUpgrade") < At(back, "scene: Loading"));
		Assert.True(At(back, "scene: Loading") < At(back, "scene: GamePlay"));
		Assert.DoesNotContain("exception:", o);
	}

	// Holding part upgrade on the hull: each percent costs a hundredth of the level's price, too few coins stop short,
	// hull 3 brings the boosters and nitro tank, hull 4 the gun and ammo, and 7 is the top.
	[Fact]
	public void PartUpgradeRules()
	{
		if (Live.Elsewhere(this))
			return;
		UserData ud = null;
		string low = null, three = null, four = null, top = null, after = null;
		int exits = 0;
		// Sets the coins directly in the running game and discards the log so far, so each
		// captured phase holds only its own hold.
		Func<float, Action> coins = c => () => { ud = Live.Global.UserData; ud.Coins = c; Live.Take(); };
		// Trace at a hundredth of the price per percent: 25 coins buy 25% of level 1 (price 100).
		// Then 75 more finish it and 480 buy level 2, leaving level 3 priced at 860, and 860 buy
		// level 4. From 100000, levels 5 to 7 cost 1240, 1620 and 2000, leaving 95140.
		Live.Run("click HudCanvas/Main/Mission", "wait 20", "tap Rocket/Meshes/Hull",
			coins(25), string.Format(Hold, 2), "show PlatformBase/Rocket/Meshes", (Action)(() => low = Live.Take()),
			coins(75 + 480), string.Format(Hold, 5), "show PlatformBase/Rocket/Meshes", (Action)(() => three = Live.Take()),
			coins(860), string.Format(Hold, 3), "show PlatformBase/Rocket/Meshes", (Action)(() => four = Live.Take()),
			coins(100000), string.Format(Hold, 30), (Action)(() => top = Live.Take()),
			string.Format(Hold, 2), (Action)(() => after = Live.Take()), (Action)(() =>
				GameObject.Find("HudCanvas/Main/Bottom/PartUpgrade").GetComponent<PressAndHoldEventTrigger>().onPressExit.AddListener(() => exits++)),
			"release HudCanvas/Main/Bottom/PartUpgrade", string.Format(Hold, 1));

		Assert.Contains("HudCanvas/Main/Bottom/Level: Level 1\n", low);
		Assert.Contains("HudCanvas/Main/Bottom/PartUpgrade/Progress: 25\n", low);
		Assert.Contains("HudCanvas/Main/Coins: 0\n", low);

		Assert.Contains("HudCanvas/Main/Bottom/Level: Level 3\n", three);
		Assert.Contains("HudCanvas/Main/Bottom/Price: 860\n", three);
		Assert.Contains("HudCanvas/Main/Bottom/PartUpgrade/Progress: 0\n", three);
		Assert.Contains("Meshes/Booster/Selector", three);
		Assert.Contains("Meshes/Generator/Selector", three);
		Assert.DoesNotContain("Meshes/Gun/Selector", three);
		Assert.Equal(3, ud.RocketUpgrade.PartLevel["Booster"]);

		Assert.Contains("HudCanvas/Main/Bottom/Level: Level 4\n", four);
		Assert.Contains("Meshes/Gun/Selector", four);
		Assert.Contains("Meshes/Ammo/Selector", four);
		Assert.Equal(4, ud.RocketUpgrade.PartLevel["Gun"]);

		Assert.Contains("HudCanvas/Main/Bottom/Level: Level 7\n", top);
		Assert.Contains("HudCanvas/Main/Bottom/Price: MAX\n", top);
		// One coin either way is allowed for rounding of the per-percent cost.
		Assert.InRange(ud.Coins, 100000 - 1240 - 1620 - 2000 - 1, 100000 - 1240 - 1620 - 2000 + 1);
		Assert.Contains("HudCanvas/Main/Bottom/Level: Level 7\n", after);
		// A further hold at level 7 plays no siren and spends nothing.
		Assert.DoesNotContain("sound: Siren", after);
		Assert.InRange(ud.Coins, 100000 - 1240 - 1620 - 2000 - 1, 100000 - 1240 - 1620 - 2000 + 1);
		Assert.Equal(7, ud.RocketUpgrade.PartLevel["Hull"]);
		// A finger that leaves without a press ends no hold; lifting one ends its hold once.
		Assert.Equal(1, exits);
	}

	[Fact]
	public void Job5_UnpaidCoinsLeaveCoinsPaidFullVersionTurnsAdsOff()
	{
		string o = Play.Run("click HudCanvas/Main/Mission\nwait 20\nclick HudCanvas/Main/Shop/Coins1\nshow HudCanvas/Main/Coins\n" +
			"click HudCanvas/Main/Shop/FullVersion\nclick HudCanvas/Main/Launch\nwait 4\n", null, Paid("full_ver"));
		// coins_1 is answered unpaid and the coin total stays 0; full_ver is paid, and no ad line
		// follows it through Loading and GamePlay.
		Assert.True(At(o, "billing: purchase coins_1 unpaid") < At(o, "HudCanvas/Main/Coins: 0"));
		string after = o.Substring(At(o, "billing: purchase full_ver paid"));
		Assert.Contains("scene: Loading\n", after);
		Assert.Contains("scene: GamePlay\n", after);
		Assert.DoesNotContain("ad: ", after);
		Assert.DoesNotContain("exception:", o);
	}
}
