// Stand-in for the game's server: serves its four pages under /rocketcraze3d/ on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace GameServer
{
	public static class Program
	{
		public const int DefaultPort = 5095;
		public const string Root = "/rocketcraze3d/";

		public static int Main(string[] args)
		{
			string dataFile = null;
			string portText = Environment.GetEnvironmentVariable("PORT");
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--data" && i + 1 < args.Length)
				{
					dataFile = args[++i];
				}
				else
				{
					portText = args[i];
				}
			}
			int port = DefaultPort;
			if (!string.IsNullOrEmpty(portText) && !int.TryParse(portText, out port))
			{
				Console.Error.WriteLine("usage: GameServer [PORT] [--data FILE]");
				return 2;
			}
			Board board = new Board(dataFile);
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Console.WriteLine("listening on http://127.0.0.1:" + port + Root);
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				try
				{
					Serve(board, context);
				}
				catch (Exception e)
				{
					Console.WriteLine("error: " + e.Message);
				}
			}
		}

		private static void Serve(Board board, HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			string body;
			using (StreamReader reader = new StreamReader(request.InputStream, request.ContentEncoding ?? Encoding.UTF8))
			{
				body = reader.ReadToEnd();
			}
			Dictionary<string, string> form = Board.ParseForm(body);
			string path = request.Url.AbsolutePath;
			string answer = path.StartsWith(Root, StringComparison.Ordinal) ? board.Answer(path.Substring(Root.Length), form) : null;
			int status = answer == null ? 404 : 200;
			byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "{\"error\":\"not found\"}");
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
			Console.WriteLine(request.HttpMethod + " " + path + " " + string.Join(" ", form.Select(p => p.Key + "=" + p.Value)) + " -> " + status + " " + (answer ?? ""));
		}
	}
}
