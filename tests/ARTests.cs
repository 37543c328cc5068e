/*
 * These tests drive the AR flow through TestGame's text commands (tap, scan, wait) and then check
 * the state machine's state, the screen dump and the stored data. They cover four things: a marker
 * scan that picks a character and plays its intro, the timeout panel when no marker is seen, the
 * one-time notice and screenshot saving in AR mode, and how trackable names map to characters.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	public class ARTests
	{
		/// <summary>A new brusher Ann added through EditBrusher, at BrushOrScan; the resources bundle holds Rey's and BB8's intros.</summary>
		static TestGame WithBrusher(string save = null)
		{
			// The third argument writes a resourcesbundle file into the host's content directory,
			// listing two prefab paths one to a line, so the intros for the scanned characters can
			// be found.
			var game = new TestGame(save, null, h => File.WriteAllText(Path.Combine(h.ContentDir, "resourcesbundle"), "Assets/AssetBundles/Intro_REY.prefab\nAssets/AssetBundles/Intro_BB8.prefab"));
			game.AddBrusher();
			Assert.Equal("BrushOrScan", game.State);
			return game;
		}

		[Fact]
		public void AScannedMarkerSelectsItsCharacterSavesAndPlaysItsIntroThenTheUnlock()
		{
			using (var game = WithBrusher())
			{
				// The scan only counts while the scan screen's camera and tracker are on, so it
				// must come after scanButton; the 2 simulated seconds let the intro state begin.
				game.Do("tap scanButton", "scan TB_Rey", "wait 2");
				Assert.Equal("CharacterIntro", game.State);
				var saved = StateStorage.LoadData<PersistentData>(Data.PersistentKey, true);
				Assert.Equal(Character.REY, saved.brushers.Single().selectedCharacter);
				Assert.NotNull(saved.LastProductScanned);
				Assert.Equal(RuntimeData.BrushType.StarWars, Data.Runtime.whichBrush);
				game.Do("tap Skip", "wait 2");
				Assert.Equal("CharacterUnlocked", game.State);
			}
		}

		[Fact]
		public void WithNoMarkerFor30sTheNoMarkerPanelOffersRetryAndContinue()
		{
			using (var game = WithBrusher())
			{
				// Scanning shows no panel after 29 seconds; 2 more seconds (31 in all) pass the
				// 30-second limit, so the panel appears.
				game.Do("tap Home", "tap scanButton", "wait 29");
				Assert.DoesNotContain("NoMarkerScannedPanel", game.Screen());
				game.Do("wait 2");
				Assert.Contains("button retryButton", game.Screen());
				game.Do("tap retryButton");
				Assert.Contains("panel: BrushDetectionPanel", game.Screen());
				// After retry the count starts again, so another 31 seconds are needed before
				// continueButton is on screen.
				game.Do("wait 31", "tap continueButton");
				Assert.Equal("Home", game.State);
			}
		}

		[Fact]
		public void OwningAnARCharacterShowsTheNoticeOnceAndARModeSavesAScreenshotOnlyOnSave()
		{
			string save;
			using (var game = WithBrusher())
			{
				// Scanning BB8 in the first run gives Ann an AR character. The second TestGame
				// reopens the same save directory and so acts as a restart.
				game.Do("tap scanButton", "scan TB_BB8", "wait 2");
				save = game.SaveDir;
			}
			using (var game = new TestGame(save))
			{
				// On the first tap of Ann the notice appears; after okayButton the same tap goes
				// straight to BrushOrScan, which shows the notice is kept as seen.
				game.Do("tap Ann");
				Assert.Equal("ARKitModeUnlocked", game.State);
				game.Do("tap okayButton", "tap Ann");
				Assert.Equal("BrushOrScan", game.State);
				game.Do("tap Home", "tap arkitButton");
				Assert.Equal("ARKitMode", game.State);
				game.Do("tap placeButton", "tap BB8Animator");
				Assert.True(UnityEngine.Object.FindObjectOfType<ARKitModeLogic>().BB8Animator.GetCurrentAnimatorStateInfo(0).IsName("Watching"));
				// The album folder sits under the save directory: cancelling must not create it,
				// and saving must write exactly one jpg into it.
				string album = Path.Combine(save, "Cytera Magic Timer");
				game.Do("tap screenShotButton", "tap cancelScreenShotButton");
				Assert.False(Directory.Exists(album));
				game.Do("tap screenShotButton", "tap saveScreenShotButton");
				Assert.Single(Directory.GetFiles(album, "*.jpg"));
				game.Do("tap Back", "tap arkitButton", "tap placeButton");
				// The log is cleared so that only the next tap is counted; exactly one btn_camera
				// entry shows the buttons were not hooked up twice on the second visit.
				AudioController.PlayedLog.Clear();
				game.Do("tap screenShotButton");
				Assert.Single(AudioController.PlayedLog, "btn_camera"); // the second visit's buttons act once
			}
		}

		[Fact]
		public void TrackableNamesMapToCharacters()
		{
			using (var game = new TestGame())
			{
				// Fixed names map to one character, and case matters (StormTrooperNew against
				// stormtrooper). Series markers may give any member of a set, so they are checked
				// with Contains.
				var ar = AugmentedRealityManager.Instance;
				Assert.Equal(Character.STORMTROOPER, ar.AssignCharacter("TB_StormTrooperNew"));
				Assert.Equal(Character.STORMTROOPER_NoSticker, ar.AssignCharacter("TB_stormtrooper"));
				Assert.Equal(Character.DORY, ar.AssignCharacter("TP_Nemo"));
				Assert.Equal(Character.MICKEY, ar.AssignCharacter("TB_Generic"));
				Assert.Contains(ar.AssignCharacter("TB_StarWars"), new[] { Character.VADER, Character.YODA_NoSticker, Character.STORMTROOPER_NoSticker });
				Assert.Contains(ar.AssignCharacter("TB_Frozen"), new[] { Character.ELSA, Character.ANNA_NoSticker, Character.OLAF_NoSticker });
				Assert.Contains(ar.AssignCharacter("TB_MickeyMouseClubHouse"), new[] { Character.MICKEY, Character.MINNIE });
				Assert.Contains(ar.AssignCharacter("PB_Planes"), new[] { Character.LIGHTNING_MCQUEEN, Character.DUSTY });
			}
		}
	}
}
