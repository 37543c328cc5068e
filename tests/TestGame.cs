using System;
using System.IO;
using System.Linq;
using Player;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>Starts the game with its own fresh save and content folders, as a user would.</summary>
	public sealed class TestGame : IDisposable
	{
		public readonly GameHost Host;
		public readonly StringWriter Output = new StringWriter();
		public string SaveDir { get { return Host.SaveDir; } }
		public string ContentDir { get { return Host.ContentDir; } }

		/// <summary>Starts at startScene ("Main" unless given; null: the build's first scene that applies).</summary>
		public TestGame(string saveDir = null, string contentDir = null, Action<GameHost> setUp = null, string startScene = "Main")
		{
			string root = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			UnityEngine.Debug.Output = null;
			Host = new GameHost(saveDir ?? Path.Combine(root, "save"), contentDir ?? Path.Combine(root, "content")) { Out = Output, StartScene = startScene };
			if (setUp != null) setUp(Host);
			Host.Start();
		}

		/// <summary>Runs the typed commands and returns what they printed.</summary>
		public string Do(params string[] commands)
		{
			int start = Output.GetStringBuilder().Length;
			foreach (var c in commands) Host.Execute(c);
			return Output.ToString().Substring(start);
		}

		public string State { get { return Host.State; } }

		/// <summary>Passes the first-run screens, then adds a brusher with that name through EditBrusher (which goes on to BrushOrScan).</summary>
		public TestGame AddBrusher(string name = "Ann")
		{
			if (State == "Initialize") Do("tap SingleButton", "tap okayButton");
			Do("tap AddNew", "type input " + name, "tap saveButton");
			return this;
		}

		/// <summary>The numbers the parents' age gate on screen asks for (its display spells them out).</summary>
		public int[] GatePattern()
		{
			string[] words = { "", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine" };
			string shown = Screen().Split('\n').Single(l => l.Contains("numDisplay: ")).Split(": ")[1].Split(" (font ")[0];
			return shown.Split(", ").Select(n => Array.IndexOf(words, n)).ToArray();
		}
		public string Screen() { return string.Join("\n", Host.Screen(true)); }

		public void Dispose() { }
	}
}
