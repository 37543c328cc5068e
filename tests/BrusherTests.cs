using System.Linq;
using Xunit;

namespace Game.Tests
{
	public class BrusherTests
	{
		/// <summary>Passes the first-run screens and adds a brusher with that name through EditBrusher.</summary>
		static void AddBrusher(TestGame game, string name)
		{
			if (game.State == "Initialize") game.Do("tap SingleButton", "tap okayButton");
			game.Do("tap AddNew");
			Assert.Equal("EditBrusher", game.State);
			game.Do("type input " + name, "tap saveButton");
		}

		[Fact]
		public void AddedBrushersAreKeptAcrossARestartWithTheirNames()
		{
			string save;
			using (var game = new TestGame())
			{
				AddBrusher(game, "Ann");
				Assert.Equal("Ann", Data.Runtime.currentBrusher.name.DecryptData());
				Assert.True(Data.Runtime.currentBrusher.wasSaved);
				save = game.SaveDir;
			}
			using (var game = new TestGame(save))
			{
				Assert.Equal("SelectBrusher", game.State);
				Assert.Contains("nameLabel: Ann", game.Screen());
				Assert.Equal(Character.MICKEY, Data.Persistent.brushers.Single().selectedCharacter);
			}
		}

		[Fact]
		public void SavingAnEmptyNameGivesTheDefaultName()
		{
			using (var game = new TestGame())
			{
				AddBrusher(game, "");
				Assert.Equal("NewBrusher", Data.Runtime.currentBrusher.name.DecryptData());
			}
		}
	}
}
