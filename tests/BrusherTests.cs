/*
 * These tests drive brusher management through TestGame. They cover adding a brusher and keeping
 * it across a restart, choosing a picture (a character and a pose), renaming, and deleting behind
 * a confirmation and the age gate. Names are stored encrypted, so they are compared after
 * DecryptData.
 */
using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	public class BrusherTests
	{
		[Fact]
		public void AddedBrushersAreKeptAcrossARestartWithTheirNames()
		{
			string save;
			using (var game = new TestGame())
			{
				game.AddBrusher("Ann");
				Assert.Equal("Ann", Data.Runtime.currentBrusher.name.DecryptData());
				Assert.True(Data.Runtime.currentBrusher.wasSaved);
				save = game.SaveDir;
			}
			using (var game = new TestGame(save))
			{
				Assert.Equal("SelectBrusher", game.State);
				Assert.Contains("nameLabel: Ann", game.Screen());
				// A new brusher's character is expected to be MICKEY.
				Assert.Equal(Character.MICKEY, Data.Persistent.brushers.Single().selectedCharacter);
			}
		}

		/// <summary>Adds Ann, then goes Home.</summary>
		static TestGame AtHome()
		{
			var game = new TestGame();
			game.AddBrusher("Ann");
			game.Do("tap Home");
			Assert.Equal("Home", game.State);
			return game;
		}

		[Fact]
		public void PictureModePicksAnUnlockedCharactersPoseAndNotALockedOne()
		{
			using (var game = AtHome())
			{
				game.Do("tap changePictureButton");
				// Thor shows the Lock sprite and BB8 does not, so tapping a Thor pose must leave
				// the character at MICKEY.
				Assert.Contains("sprite ThorButton/lockImage: Lock", game.Screen());
				Assert.DoesNotContain("sprite BB8Button/lockImage", game.Screen());
				game.Do("tap ThorButton", "tap collider3");
				Assert.Equal(Character.MICKEY, Data.Runtime.currentBrusher.selectedCharacter);
				game.Do("tap BB8Button", "tap collider2", "tap saveButton");
				Assert.Equal("Home", game.State);
				// Reading back from storage checks that saveButton wrote the choice; collider2 is
				// expected to store pose 1.
				var saved = StateStorage.LoadData<PersistentData>(Data.PersistentKey, true).brushers.Single();
				Assert.Equal(Character.BB8, saved.selectedCharacter);
				Assert.Equal("BB8", saved.avatar);
				Assert.Equal(1, saved.avatarPose);
			}
		}

		[Fact]
		public void EditingTheNameFromHomeSavesIt()
		{
			using (var game = AtHome())
			{
				game.Do("tap editButton");
				Assert.Contains("input: Ann", game.Screen());
				game.Do("type input Bob", "tap saveButton");
				Assert.Equal("Home", game.State);
				Assert.Equal("Bob", Data.Persistent.brushers.Single().name.DecryptData());
			}
		}

		[Fact]
		public void DeletingNeedsTheConfirmationAndTheAgeGate()
		{
			using (var game = AtHome())
			{
				game.Do("tap changePictureButton", "tap Delete", "tap OkButton");
				int[] pattern = game.GatePattern();
				// pattern[0] % 9 + 1 always differs from the first digit: 3 gives 4 and 9 gives 1.
				// The gate therefore fails and returns to the edit panel with Ann kept.
				game.Do("tap " + (pattern[0] % 9 + 1));
				Assert.Contains("panel: EditBrusherPanelA", game.Screen());
				Assert.Single(Data.Persistent.brushers);
				game.Do("tap Delete", "tap OkButton");
				pattern = game.GatePattern();
				// Entering the whole pattern passes the gate, so the delete goes through.
				foreach (int n in pattern) game.Do("tap " + n);
				Assert.Equal("SelectBrusher", game.State);
				Assert.Empty(Data.Persistent.brushers);
				Assert.DoesNotContain("Ann", game.Screen());
			}
		}

		[Fact]
		public void SavingAnEmptyNameGivesTheDefaultName()
		{
			using (var game = new TestGame())
			{
				// An empty name is saved as NewBrusher.
				game.AddBrusher("");
				Assert.Equal("NewBrusher", Data.Runtime.currentBrusher.name.DecryptData());
			}
		}
	}
}
