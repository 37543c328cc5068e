// Starts the game on the stand-ins and reads the typed commands, one a line.
using System;
using System.IO;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string save = Path.Combine(Path.GetTempPath(), "game-save"), content = Path.Combine(Path.GetTempPath(), "game-content"), culture = null, obb = null;
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--save") save = args[++i];
				else if (args[i] == "--content") content = args[++i];
				else if (args[i] == "--culture") culture = args[++i];
				else if (args[i] == "--obb") obb = args[++i];
			}
			UnityEngine.Debug.Output = Environment.GetEnvironmentVariable("GAME_LOG") == "1" ? Console.Error : null;
			var host = new GameHost(save, content) { Offline = Array.IndexOf(args, "--offline") >= 0, ExpansionFolder = obb };
			if (culture != null) host.Culture = culture;
			host.Start();
			Console.WriteLine(string.Join(Environment.NewLine, host.Screen(true)));
			string line;
			while ((line = Console.ReadLine()) != null)
				if (!host.Execute(line)) break;
			return 0;
		}
	}
}
