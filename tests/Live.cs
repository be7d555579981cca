using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using System.Text;
using System.Threading;
using UnityEngine;

// A start of the app whose test code calls the game's objects: the test runs again in a load context of its own
// (a new start of the app, as Play.Run makes), where the player runs the steps (typed commands, or code run between them).
public static class Live
{
	class Start : AssemblyLoadContext
	{
		static readonly string[] Fresh = { "Tests", "Player", "Assembly-CSharp", "UnityEngine", "Plugins" };

		public Start() : base(true) { }

		protected override Assembly Load(AssemblyName name)
		{
			return Array.IndexOf(Fresh, name.Name) >= 0 ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
		}
	}

	// Runs the calling test in a new start and returns true; returns false when already there.
	public static bool Elsewhere(object test, [CallerMemberName] string method = null)
	{
		if (AssemblyLoadContext.GetLoadContext(typeof(Live).Assembly) != AssemblyLoadContext.Default)
			return false;
		Start start = new Start();
		try
		{
			Type type = start.LoadFromAssemblyName(typeof(Live).Assembly.GetName()).GetType(test.GetType().FullName);
			type.GetMethod(method).Invoke(Activator.CreateInstance(type), null);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		finally
		{
			start.Unload();
		}
		return true;
	}

	class Steps : TextReader
	{
		readonly Queue<object> steps = new Queue<object>();

		public Steps(object[] steps)
		{
			foreach (object step in steps)
				foreach (object one in step is string ? ((string)step).Split('\n') : new[] { step })
					this.steps.Enqueue(one);
		}

		public override string ReadLine()
		{
			while (steps.Count > 0)
			{
				object step = steps.Dequeue();
				if (step is Action)
					((Action)step)();
				else
					return (string)step;
			}
			return null;
		}
	}

	public static StringBuilder Output;

	public static string Run(params object[] steps)
	{
		Output = new StringBuilder();
		Engine.Writer = line => Output.AppendLine(line);
		Player.Program.Run(new[] { "--data", Play.NewData(), "--seed", "1" }, new Steps(steps));
		return Output.ToString();
	}

	// What was printed since the last Take.
	public static string Take()
	{
		string s = Output.ToString();
		Output.Clear();
		return s;
	}

	public static Global Global
	{
		get { return GameObject.Find("/Global").GetComponent<Global>(); }
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame();
	}

	public static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	// The game server stand-in in this process, on a free port; returns its address for GAME_SERVER.
	public static string StartServer()
	{
		int port = FreePort();
		new Thread(() => GameServer.Program.Main(new[] { port.ToString() })) { IsBackground = true }.Start();
		string url = "http://127.0.0.1:" + port;
		for (int i = 0; i < 50; i++)
		{
			try
			{
				using (TcpClient client = new TcpClient("127.0.0.1", port))
					return url;
			}
			catch (SocketException)
			{
				Thread.Sleep(50);
			}
		}
		return url;
	}

	// Runs body with GAME_SERVER set to server, then clears it.
	public static T WithServer<T>(string server, Func<T> body)
	{
		Environment.SetEnvironmentVariable("GAME_SERVER", server);
		try
		{
			return body();
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_SERVER", null);
		}
	}
}
