/*
 * Tests Settings and its parent gate. OpenSettings reaches Settings, first dismissing the startup
 * notices if the game is still at Initialize, and returns the gate's numbers; PassGate taps them
 * in order. The tests cover gate failure, settings surviving a restart on the same save folder,
 * link confirmation, help videos and Back navigation. Logic finds the single SettingsLogic,
 * including inactive instances.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SettingsTests
	{
		/// <summary>Opens Settings from SelectBrusher and reads the numbers the age gate asks for.</summary>
		static int[] OpenSettings(TestGame game)
		{
			// Dismissing the startup notices leads to SelectBrusher, where Settings is tapped.
			if (game.State == "Initialize") game.Do("tap SingleButton", "tap okayButton");
			game.Do("tap Settings");
			Assert.Equal("Settings", game.State);
			return game.GatePattern();
		}

		static void PassGate(TestGame game)
		{
			foreach (int n in OpenSettings(game)) game.Do("tap " + n);
			Assert.Contains("panel: SettingsPanel", game.Screen());
		}

		static SettingsLogic Logic { get { return Resources.FindObjectsOfTypeAll<SettingsLogic>().Single(); } }

		[Fact]
		public void TheGateFailsOnAWrongNumberAfterRightOnesAndPassesOnTheRightPattern()
		{
			using (var game = new TestGame())
			{
				int[] pattern = OpenSettings(game);
				// Two right numbers followed by a wrong third return to SelectBrusher without
				// parent mode.
				game.Do("tap " + pattern[0], "tap " + pattern[1], "tap " + (pattern[2] % 9 + 1));
				Assert.Equal("SelectBrusher", game.State);
				Assert.False(Data.Runtime.parentMode);
				PassGate(game);
				Assert.True(Data.Runtime.parentMode);
				// Passing the gate stores a non-empty PARENT_MODE_ENTERED preference.
				Assert.NotEqual("", PlayerPrefs.GetString("PARENT_MODE_ENTERED", ""));
			}
		}

		[Fact]
		public void MusicOffAndTrainingOnFromHomesSettingsAreKeptAcrossARestart_AsIsTheAnsweredNewBrushPrompt()
		{
			string save;
			using (var game = new TestGame())
			{
				game.AddBrusher();
				// A start 90 days back makes Home show the NewBrushTime prompt.
				Data.Runtime.currentBrusher.startDate = DateTime.Now.AddDays(-90);
				game.Do("tap Home");
				Assert.Contains("messageLabel: NewBrushTime", game.Screen());
				game.Do("tap SingleButton");
				PassGate(game);
				Assert.True(AudioController.IsPlaying("Main Menu"));
				game.Do("tap musicButton", "tap trainingModeButton", "tap Back", "wait 1");
				Assert.Equal("Home", game.State);
				Assert.False(AudioController.IsPlaying("Main Menu"));
				// Quitting saves, and the second game reopens the same save folder.
				game.Do("quit");
				save = game.SaveDir;
			}
			using (var game = new TestGame(save))
			{
				Assert.False(Data.Persistent.isMusicPlaying);
				Assert.False(AudioController.IsPlaying("Main Menu"));
				game.Do("tap Ann", "tap okayButton", "tap Ann", "tap Home"); // past the one-time AR mode notice
				Assert.Equal("Home", game.State);
				// The prompt was answered before the restart, so it does not return.
				Assert.DoesNotContain("NewBrushTime", game.Screen());
				PassGate(game);
				Assert.Contains("trainingButtonText:   [AAFFAA]On", game.Screen());
			}
		}

		[Fact]
		public void ALinkOpensOnlyAfterTheConfirmationInTheCurrentLanguage()
		{
			using (var game = new TestGame())
			{
				try
				{
					PassGate(game);
					// The finally block resets the shared Localization instance's language even if
					// an assertion fails.
					Localization.instance.currentLanguage = "French";
					game.Do("tap legalDisclaimerButton");
					// No URL opens until the confirmation is accepted.
					Assert.Empty(Application.OpenedUrls);
					game.Do("tap OkButton");
					Assert.Equal("https://privacy.example/privacy-policy-translations/french", Application.OpenedUrls.Single());
				}
				finally { Localization.instance.currentLanguage = ""; }
			}
		}

		[Fact]
		public void EscapeClosesTheCameraNotice_AHowToVideoIsReachedOnItsPageAndPlaysWithoutTheMenuMusicAndSkipEndsIt()
		{
			using (var game = new TestGame())
			{
				// An empty video file under the content folder lets video B be found.
				Directory.CreateDirectory(Path.Combine(game.ContentDir, "videos.example"));
				File.WriteAllText(Path.Combine(game.ContentDir, "videos.example", "HowToVideoB.mp4"), "");
				Assert.Contains("messageLabel: CameraPermission", game.Screen());
				game.Do("key Escape");
				Assert.Equal("WhatsNew", game.State);
				game.Do("tap okayButton");
				PassGate(game);
				// Video B is not reachable from the main page; its page must be opened first.
				Assert.Contains("no active object videoB", game.Do("tap videoB"));
				game.Do("tap introVideoButton", "tap videoB");
				Assert.True(Logic.VideoB.enabled && Logic.VideoCameraObj.activeSelf);
				Assert.False(AudioController.IsPlaying("Main Menu"));
				game.Do("tap VideoSkip");
				Assert.False(Logic.VideoB.enabled || Logic.VideoCameraObj.activeSelf);
				Assert.True(AudioController.IsPlaying("Main Menu"));
			}
		}

		[Fact]
		public void BackClosesTheHelpPanelThenReturnsToTheStateSettingsWasOpenedFrom()
		{
			using (var game = new TestGame())
			{
				PassGate(game);
				game.Do("tap appHelpButton");
				Assert.True(Logic.settingsPanel.appHelpPanel.activeSelf);
				// The first Back only closes the help panel; the second leaves Settings for the
				// state it was opened from.
				game.Do("tap Back");
				Assert.Equal("Settings", game.State);
				Assert.True(Logic.settingsPanel.mainPanel.activeSelf && !Logic.settingsPanel.appHelpPanel.activeSelf);
				game.Do("tap Back", "wait 1");
				Assert.Equal("SelectBrusher", game.State);
			}
		}
	}
}
