/*
 * Drives the console player with typed commands through Play.Run, where each call is a fresh start
 * of the game's assemblies, and checks the lines it prints: scene loads, analytics, music, ads,
 * HUD texts, shares and opened links. Job2 passes one data directory to three runs in a set order:
 * the first turns settings off, the second checks they came back and flies a mission before
 * clearing data, and the third checks that the defaults are back.
 */
using System;
using System.Linq;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// One mission round trip: open the mission screen, launch, then back out twice to the main
	/// menu; in Job2 it raises the shown launch number from 1 to 2.
	/// </summary>
	const string Flight = "click HudCanvas/Main/Mission\nwait 20\nclick HudCanvas/Main/Launch\nwait 90\nclick HudCanvas/Back\nwait 30\nclick HudCanvas/Main/Back\nwait 1\n";

	/// <summary>
	/// Counts only exact whole lines; for example "a\nb\na\n" with "a" gives 2, and the empty piece
	/// after the last newline never matches.
	/// </summary>
	static int Count(string output, string line)
	{
		return output.Split('\n').Count(l => l == line);
	}

	[Fact]
	public void Job1_StartShowsMenuMissionAndSurvivalOpenTheirScenesEscapeQuits()
	{
		string o = Play.Run("show HudCanvas/Main\nclick HudCanvas/Main/Mission\nwait 20\nclick HudCanvas/Main/Back\nwait 1\n" +
			"click HudCanvas/Main/Survival\nwait 1\n");
		Assert.StartsWith("scene: MainMenu\n", o);
		Assert.Contains("analytics: screen Rocket Craze 3D (Android)\n", o);
		Assert.Contains("music: Moon\n", o);
		Assert.Contains("ad: banner shown\n", o);
		Assert.Contains("HudCanvas/Main/Mission/Launch: Launch 1\n", o);
		Assert.Contains("HudCanvas/Main/Survival/Record: 00:00.00\n", o);
		Assert.Contains("scene: MainMenu\nanalytics: screen Rocket Craze 3D (Android)\nanalytics: session start\n", o);
		Assert.Contains("analytics: event Button Pressed: Mission\nscene: RocketUpgrade\n", o);
		Assert.Contains("analytics: event Button Pressed: Survival\n", o);
		Assert.Contains("scene: Survival\n", o);
		Assert.Equal(2, Count(o, "scene: MainMenu"));
		Assert.Equal(1, Count(o, "analytics: session start"));

		// A second, separate start: after Escape nothing of the mission screen is printed, so the
		// show command did not run.
		string quit = Play.Run("key Escape\nshow HudCanvas/Main/Mission\n");
		Assert.DoesNotContain("HudCanvas/Main/Mission/Launch", quit);
	}

	[Fact]
	public void Job2_SettingsPanelsAndChoicesComeBackClearDataResets()
	{
		// Shared by all three runs, so saved choices and progress carry from one start to the
		// next.
		string data = Play.NewData();
		string o = Play.Run("click HudCanvas/Main/Settings\nwait 0.5\nclick HudCanvas/Settings/Sfx\nclick HudCanvas/Settings/Music\n" +
			"click HudCanvas/Settings/Input\nshow HudCanvas/Settings\nclick HudCanvas/Settings/Credits\nwait 0.5\nshow HudCanvas\n" +
			"key Escape\nwait 0.5\nshow HudCanvas\nclick HudCanvas/Back\nwait 0.5\nshow HudCanvas/Main/Mission\nquit\n", data);
		// Requiring a position above 0 proves the line is there; the text from that point on must
		// then hold no sound lines, since SFX is off.
		int off = o.IndexOf("HudCanvas/Settings/Sfx: SFX OFF\n", StringComparison.Ordinal);
		Assert.True(off > 0);
		Assert.Contains("HudCanvas/Settings/Music: MUSIC OFF\n", o);
		// The backslash-n is printed as two characters, so the literal needs an escaped backslash.
		Assert.Contains("HudCanvas/Settings/Input: INPUT\\nJOYSTICK\n", o);
		Assert.DoesNotContain("sound: ", o.Substring(off));
		Assert.Equal(1, Count(o, "HudCanvas/Credits/Title: CREDITS"));
		Assert.Equal(2, Count(o, "HudCanvas/Settings/Sfx: SFX OFF"));
		// The main menu's launch text comes after the last settings dump, so Back returned to the
		// menu.
		Assert.True(o.IndexOf("HudCanvas/Main/Mission/Launch: Launch 1", StringComparison.Ordinal) > o.LastIndexOf("Sfx: SFX OFF", StringComparison.Ordinal));

		o = Play.Run("click HudCanvas/Main/Settings\nwait 0.5\nshow HudCanvas/Settings\nclick HudCanvas/Back\nwait 0.5\n" + Flight +
			"show HudCanvas/Main/Mission\nclick HudCanvas/Main/Settings\nwait 0.5\nclick HudCanvas/Settings/ClearData\nquit\n", data);
		Assert.Contains("HudCanvas/Settings/Sfx: SFX OFF\nHudCanvas/Settings/Music: MUSIC OFF\nHudCanvas/Settings/Input: INPUT\\nJOYSTICK\n", o);
		int launch2 = o.IndexOf("HudCanvas/Main/Mission/Launch: Launch 2\n", StringComparison.Ordinal);
		Assert.True(launch2 > 0);
		// Music stays off from the first run, so no track starts before the flight has ended.
		Assert.DoesNotContain("music: ", o.Substring(0, launch2));

		// After ClearData the defaults are back: music plays, the launch count returns to 1, and
		// two clicks on Input leave it showing TILT again.
		o = Play.Run("show HudCanvas/Main/Mission\nclick HudCanvas/Main/Settings\nwait 0.5\nshow HudCanvas/Settings\n" +
			"click HudCanvas/Settings/Input\nclick HudCanvas/Settings/Input\nshow HudCanvas/Settings/Input\n", data);
		Assert.Contains("music: Moon\n", o);
		Assert.Contains("HudCanvas/Main/Mission/Launch: Launch 1\n", o);
		Assert.Contains("HudCanvas/Settings/Sfx: SFX ON\nHudCanvas/Settings/Music: MUSIC ON\nHudCanvas/Settings/Input: INPUT\\nTILT\n", o);
		Assert.EndsWith("HudCanvas/Settings/Input: INPUT\\nTILT\n", o);
	}

	[Fact]
	public void Job3_ShareAndLinksAreSentAndLogged()
	{
		string o = Play.Run("click HudCanvas/Main/Share\nclick HudCanvas/Main/Studio\nclick HudCanvas/Main/Facebook\nclick HudCanvas/Main/GooglePlus\n");
		Assert.Contains("analytics: event Button Pressed: Share\nshare: Rocket Craze 3D: Download the best #android #rocket #game at http://store.example/app @Sollerex\n", o);
		Assert.Contains("analytics: event Button Pressed: Sollerex\nurl: https://store.example/apps/dev\n", o);
		Assert.Contains("analytics: event Button Pressed: Facebook\nurl: http://social.example/studio\n", o);
		Assert.Contains("analytics: event Button Pressed: Google Plus\nurl: http://profile.example/studio\n", o);
	}
}
