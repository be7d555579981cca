using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the console player as a new start of the app: the game's assemblies load afresh, so their statics do too.
public static class Play
{
	class Start : AssemblyLoadContext
	{
		public static readonly string[] Fresh = { "Player", "Assembly-CSharp", "UnityEngine", "Plugins" };

		public Start() : base(true) { }

		protected override Assembly Load(AssemblyName name)
		{
			return Fresh.Contains(name.Name) ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
		}
	}

	public static string NewData()
	{
		string dir = Path.Combine(Path.GetTempPath(), "rocket-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	// Runs the typed commands from the main menu and returns every line the player printed.
	public static string Run(string commands, string data = null, Action<Func<string, Type>> setup = null)
	{
		Start start = new Start();
		try
		{
			Assembly player = start.LoadFromAssemblyName(new AssemblyName("Player"));
			Func<string, Type> type = name => Start.Fresh.Select(n => start.LoadFromAssemblyName(new AssemblyName(n)).GetType(name)).First(t => t != null);
			StringBuilder output = new StringBuilder();
			type("UnityEngine.Engine").GetField("Writer").SetValue(null, (Action<string>)(line => output.AppendLine(line)));
			if (setup != null)
				setup(type);
			MethodInfo run = player.GetType("Player.Program").GetMethod("Run");
			run.Invoke(null, new object[] { new[] { "--data", data ?? NewData(), "--seed", "1" }, new StringReader(commands) });
			return output.ToString();
		}
		finally
		{
			start.Unload();
		}
	}
}
