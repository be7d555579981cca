/*
 * Plays survival in a fresh context through Live.Run, mixing typed commands with actions that step
 * frames and inspect game objects. Job9 fits a hull-6 rocket, watches the intro popups and
 * countdown, samples enemies each frame through 30 s of waves, blows the rocket up, and checks
 * that the survival record is shown and kept in a later start. The second test rebuilds the
 * world's prefab list and checks that waves still spawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SurvivalTests
{
	[Fact]
	public void Job9_SurvivalCountdownWavesCrashRecordSaved()
	{
		if (Live.Elsewhere(this))
			return;
		string data = null;
		List<float> spawns = new List<float>();
		float closest = float.MaxValue;
		Action waves = () =>
		{
			// An enemy object counts once, the first time it is found active, even when it is
			// reused later.
			HashSet<GameObject> seen = new HashSet<GameObject>();
			Transform rocket = GameObject.FindWithTag("Player").transform;
			// 30 s at 50 frames per second makes 1500 frames; a spawn on frame 125 is logged as
			// 2.5 s.
			for (int frame = 0; frame < 30 * 50; frame++)
			{
				Live.Frames(1);
				foreach (Transform enemy in GameObject.Find("World/Main").transform.Cast<Transform>().Where(t => t.name == "Ufo001" && t.gameObject.activeSelf))
				{
					if (seen.Add(enemy.gameObject))
						spawns.Add(frame / 50f);
					// Keeps the smallest distance between any enemy and the rocket over the whole
					// 30 s.
					closest = Mathf.Min(closest, Vector3.Distance(enemy.position, rocket.position));
				}
			}
		};
		// A hull-6 rocket lives through the 30 s of waves; then it blows up, as self-destruct does.
		string o = Live.WithServer("http://127.0.0.1:" + Live.FreePort(), () => Live.Run("wait 0.1", FlightTests.Upgrade(6), "click HudCanvas/Main/Survival", FlightTests.Watch(7, 0.25, "Ui/InfoPopUp"),
			"show Ui/Timer", waves, "show Ui/Timer",
			(Action)(() => GameObject.FindWithTag("Player").GetComponent<Rocket>().Explode()), FlightTests.Watch(25, 0.25, "Ui/InfoPopUp"), "show Ui/Results", "show HudCanvas",
			"click HudCanvas/Back", "wait 3", "show HudCanvas/Main/Survival/Record", (Action)(() => data = Engine.DataPath)));

		List<string> pops = FlightTests.Seen(o, "Ui/InfoPopUp/Text");
		Assert.Equal(new[] { "Survive", "For as long", "as you can", "3", "2", "1", "Incoming!" }, pops.Take(7));
		Assert.Contains("sound: Beep\nsound: Beep\nsound: Beep\nad: banner hidden\n", FlightTests.Lines(o, "sound: Beep", "ad: "));
		List<string> timer = FlightTests.Seen(o, "Ui/Timer/Text");
		// Readings are zero-padded mm:ss, so comparing them as ordinal strings orders them as
		// times; for example "00:30" comes after "00:29".
		Assert.True(timer.Count == 2 && string.CompareOrdinal(timer[1], "00:29") > 0, "the timer does not run: " + string.Join(" ", timer));
		// Waves every 2 s would show about 6 enemies here in 30 s; coming faster every 2.5 s, they use up the pool's 15.
		Assert.True(spawns.Count >= 10 && Enumerable.Range(0, 3).All(i => spawns.Any(t => t >= i * 10 && t < i * 10 + 10)),
			"the waves do not come faster: " + string.Join(" ", spawns));
		Assert.True(closest < 40, "no enemy came at the rocket");
		Assert.Contains("sound: Laser001\n", o);
		Assert.Contains("sound: Clang\n", o);

		// The New Record popup must come after the seven intro popups, and the popup after it
		// holds the time; the regex's doubled backslashes match a printed backslash-n.
		int record = pops.IndexOf("New Record!");
		Assert.True(record >= 7, "no New Record!");
		string time = Regex.Match(pops[record + 1], "^Survival time\\\\n(\\d\\d:\\d\\d\\.\\d\\d)$").Groups[1].Value;
		Assert.NotEqual("", time);
		Assert.Contains("Ui/Results/Summary/Full/Time/Value: " + time + "\n", o);
		Assert.Contains("HudCanvas/Back/Text: BACK\n", o);
		Assert.EndsWith("scene: MainMenu\nHudCanvas/Main/Survival/Record: " + time + "\n", FlightTests.Lines(o, "scene: ", "HudCanvas/Main/"));
		Assert.DoesNotContain("exception:", o);
		// A new start on the same data directory still shows this record, so it was saved.
		Assert.Contains("HudCanvas/Main/Survival/Record: " + time + "\n", Play.Run("show HudCanvas/Main/Survival/Record\n", data));
	}

	// The waves' enemy is found by its name in the world's prefab list, whatever order the list has.
	[Fact]
	public void WavesSpawnTheirEnemyWhateverThePrefabOrder()
	{
		if (Live.Elsewhere(this))
			return;
		int ufos = 0;
		string o = Live.Run("click HudCanvas/Main/Survival", (Action)(() =>
		{
			BuildScene world = GameObject.Find("World/Main").GetComponent<BuildScene>();
			// Keeps the first entry and adds two more after it, so the list's order changes.
			world.prefabs = new[] { world.prefabs[0], new EntityEntry { prefab = Resources.Load<GameObject>("Prefabs/Plane000"), end = 0 },
				new EntityEntry { prefab = Resources.Load<GameObject>("Prefabs/Asteroid000"), end = 0 } };
		}), "wait 12", (Action)(() => ufos = GameObject.Find("World/Main").transform.Cast<Transform>().Count(t => t.name == "Ufo001" && t.gameObject.activeSelf)));
		// Counted after 12 s of survival.
		Assert.True(ufos > 0, "no enemy came");
		Assert.DoesNotContain("exception:", o);
	}
}
