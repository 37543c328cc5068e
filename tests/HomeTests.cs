using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class HomeTests
	{
		readonly ITestOutputHelper log;
		public HomeTests(ITestOutputHelper log) { this.log = log; }

		/// <summary>A second start of the game on a save holding the brusher Ann, at SelectBrusher.</summary>
		public static System.IO.StringWriter Dbg = new System.IO.StringWriter();
		static TestGame WithBrusher()
		{
			string save;
			using (var first = new TestGame())
			{
				first.Do("tap SingleButton", "tap okayButton");
				var b = new Brusher { startDate = DateTime.Now, hasPromptedPurchased = true };
				b.SetDefaultCharacterUnlock();
				b.name = Utilities.EncryptData("Ann");
				b.wasSaved = true;
				Data.Runtime.AddNewBrusher(b);
				Data.Instance.Save();
				save = first.SaveDir;
			}
			return new TestGame(save, null, h => UnityEngine.Debug.Output = Dbg);
		}

		[Fact]
		public void Explore()
		{
			using (var game = WithBrusher())
			{
				var dbg = Dbg;
				log.WriteLine(game.Screen());
				Data.Runtime.currentBrusher = Data.Persistent.brushers[0]; Transition.says.Go(AppStates.BrushOrScan);
				log.WriteLine(game.Do("wait 2", "screen", "tap brushButton", "wait 3", "screen", "tap Skip", "wait 6", "screen", "tap Pause", "screen", "tap resumeButton", "wait 130", "screen", "tap okayButton", "screen"));
				log.WriteLine(string.Join("\n", Engine.SceneObjects().Where(o => o.activeInHierarchy && o.transform.parent != null && o.transform.parent.name == "grid").Select(o => o.name)));
				log.WriteLine(dbg.ToString());
			}
		}
	}
}
