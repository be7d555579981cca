// Stand-in for the Unity engine API: WWW and WWWForm (real HTTP; GAME_SERVER sends the game server's requests to a local stand-in).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly StringBuilder body = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (body.Length > 0)
				body.Append('&');
			body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}

		public byte[] data
		{
			get { return Encoding.UTF8.GetBytes(body.ToString()); }
		}
	}

	public sealed class WWW : IDisposable
	{
		const string GameServer = "https://game-server.example/";
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<HttpResponseMessage> request;
		bool finished;
		string err;
		byte[] body = new byte[0];
		Dictionary<string, string> respHeaders = new Dictionary<string, string>();

		public readonly string url;

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
		{
		}

		public WWW(string url, byte[] postData) : this(url, postData, null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			string target = url, server = Environment.GetEnvironmentVariable("GAME_SERVER");
			if (!string.IsNullOrEmpty(server) && url.StartsWith(GameServer))
				target = server.TrimEnd('/') + "/" + url.Substring(GameServer.Length);
			Engine.Output("net: " + (postData != null ? "POST " : "GET ") + url);
			try
			{
				HttpRequestMessage msg = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, target);
				if (postData != null)
					msg.Content = new ByteArrayContent(postData);
				if (headers != null)
					foreach (KeyValuePair<string, string> h in headers)
						if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value) && msg.Content != null)
							msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
				request = client.SendAsync(msg);
			}
			catch (Exception e)
			{
				request = Task.FromException<HttpResponseMessage>(e);
			}
		}

		// The answer is taken when first asked for, so it lands on a fixed frame whatever the network's speed.
		void Finish()
		{
			if (finished)
				return;
			finished = true;
			try
			{
				HttpResponseMessage r = request.GetAwaiter().GetResult();
				body = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				foreach (KeyValuePair<string, IEnumerable<string>> h in r.Headers)
					respHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
				foreach (KeyValuePair<string, IEnumerable<string>> h in r.Content.Headers)
					respHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
				int code = (int)r.StatusCode;
				if (code < 200 || code >= 300)
					err = code + " " + r.ReasonPhrase;
				Engine.Output("net: " + (err ?? code.ToString()));
			}
			catch (Exception e)
			{
				err = e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host";
				Engine.Output("net: " + err);
			}
		}

		/// <summary>
		/// Unlike Unity, where isDone stays false while the download runs and never waits, this
		/// stub blocks in Finish until the response is read and then always returns true.
		/// </summary>
		public bool isDone
		{
			get
			{
				Finish();
				return true;
			}
		}

		/// <summary>
		/// progress is therefore always 1 here, where Unity reports the fraction downloaded so far.
		/// </summary>
		public float progress
		{
			get { return isDone ? 1f : 0f; }
		}

		public string error
		{
			get
			{
				Finish();
				return err;
			}
		}

		public byte[] bytes
		{
			get
			{
				Finish();
				return body;
			}
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		public Dictionary<string, string> responseHeaders
		{
			get
			{
				Finish();
				return respHeaders;
			}
		}

		public void Dispose()
		{
		}
	}
}
