// Stand-in for the game's server: what it keeps (each device's name and best survival time) and its four answers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace GameServer
{
	public class Device
	{
		public string Name { get; set; } = "";
		public float Time { get; set; } = -1f;
		public string Platform { get; set; } = "1";
		public bool ClickedRnr { get; set; }
		public bool Awarded { get; set; }
	}

	public class Board
	{
		public const string Version = "NA";
		public const int ListSize = 10;
		public const int RnrAward = 100;

		private static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public readonly Dictionary<string, Device> Devices = new Dictionary<string, Device>();
		private readonly string dataFile;

		public Board(string dataFile = null)
		{
			this.dataFile = dataFile;
			if (dataFile != null && File.Exists(dataFile))
			{
				Devices = JsonSerializer.Deserialize<Dictionary<string, Device>>(File.ReadAllText(dataFile)) ?? Devices;
			}
		}

		// The answer to PAGE (e.g. "startup_v02.php") for the posted form, or null for an unknown page.
		public string Answer(string page, IDictionary<string, string> form)
		{
			string udid = Field(form, "udid");
			switch (page)
			{
				case "startup_v02.php":
					return Startup(udid, Field(form, "check_rnr_award") == "1");
				case "updatename.php":
					return UpdateName(udid, Field(form, "name"));
				case "postsurvivaltime.php":
					return PostSurvivalTime(udid, Field(form, "platform"), Field(form, "name"), ParseTime(Field(form, "time")));
				case "click_rnr.php":
					return ClickRnr(udid);
			}
			return null;
		}

		public string Startup(string udid, bool checkRnrAward)
		{
			Device d;
			Devices.TryGetValue(udid, out d);
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["version"] = Version;
			bool ranked = d != null && d.Time >= 0f;
			answer["rank"] = ranked ? Rank(Times(), d.Time).ToString(CultureInfo.InvariantCulture) : "0";
			answer["time"] = ranked ? FormatTime(d.Time) : "0";
			answer["highscores"] = List(udid, out _);
			if (checkRnrAward && d != null && d.ClickedRnr && !d.Awarded)
			{
				d.Awarded = true;
				answer["rc3d_award"] = RnrAward;
				Save();
			}
			return JsonSerializer.Serialize(answer, Json);
		}

		public string UpdateName(string udid, string name)
		{
			Get(udid).Name = name;
			Save();
			return Ok();
		}

		public string PostSurvivalTime(string udid, string platform, string name, float time)
		{
			Device d = Get(udid);
			if (!string.IsNullOrEmpty(name))
			{
				d.Name = name;
			}
			if (!string.IsNullOrEmpty(platform))
			{
				d.Platform = platform;
			}
			d.Time = Math.Max(d.Time, time);
			Save();
			int from;
			List<Dictionary<string, string>> list = List(udid, out from);
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["rank"] = (long)Rank(Times(), d.Time);
			answer["highscores"] = list;
			answer["from_no"] = (long)from;
			return JsonSerializer.Serialize(answer, Json);
		}

		public string ClickRnr(string udid)
		{
			Get(udid).ClickedRnr = true;
			Save();
			return Ok();
		}

		// The high-score list around UDID's place (the top when it has no time); FROM is the zero-based place of its first entry.
		public List<Dictionary<string, string>> List(string udid, out int from)
		{
			List<KeyValuePair<string, Device>> ranked = Devices.Where(p => p.Value.Time >= 0f)
				.OrderByDescending(p => p.Value.Time).ThenBy(p => p.Key == udid ? 0 : 1).ThenBy(p => p.Key, StringComparer.Ordinal).ToList();
			from = WindowStart(ranked.FindIndex(p => p.Key == udid), ranked.Count, ListSize);
			return ranked.Skip(from).Take(ListSize).Select(p => Entry(p.Value)).ToList();
		}

		private IEnumerable<float> Times()
		{
			return Devices.Values.Where(d => d.Time >= 0f).Select(d => d.Time);
		}

		private Device Get(string udid)
		{
			Device d;
			if (!Devices.TryGetValue(udid, out d))
			{
				d = new Device();
				Devices[udid] = d;
			}
			return d;
		}

		private void Save()
		{
			if (dataFile != null)
			{
				File.WriteAllText(dataFile, JsonSerializer.Serialize(Devices, Json));
			}
		}

		// The one-based rank of TIME among TIMES: longer survives rank higher, equal times share a rank.
		public static int Rank(IEnumerable<float> times, float time)
		{
			return 1 + times.Count(t => t > time);
		}

		// The first place of a list of SIZE entries out of COUNT that shows INDEX a little below its top (the top when INDEX is -1).
		public static int WindowStart(int index, int count, int size)
		{
			return Math.Max(0, Math.Min(index - size / 2 + 1, count - size));
		}

		public static Dictionary<string, string> Entry(Device d)
		{
			return new Dictionary<string, string>
			{
				{ "name", string.IsNullOrEmpty(d.Name) ? "Anonymous" : d.Name },
				{ "time", FormatTime(d.Time) },
				{ "platform", d.Platform }
			};
		}

		// The client writes the time with a decimal point; unreadable gives 0.
		public static float ParseTime(string s)
		{
			float t;
			return float.TryParse(s ?? "", NumberStyles.Float, CultureInfo.InvariantCulture, out t) && t >= 0f ? t : 0f;
		}

		public static string FormatTime(float time)
		{
			return time.ToString(CultureInfo.InvariantCulture);
		}

		public static string Field(IDictionary<string, string> form, string name)
		{
			string v;
			return form != null && form.TryGetValue(name, out v) ? v : "";
		}

		public static string Ok()
		{
			return "{\"result\":\"ok\"}";
		}

		// Reads a url-encoded form, as WWWForm posts it.
		public static Dictionary<string, string> ParseForm(string body)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (string pair in (body ?? "").Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string key = eq < 0 ? pair : pair.Substring(0, eq);
				form[WebUtility.UrlDecode(key)] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
			return form;
		}
	}
}
