using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	public class StickerBookTests
	{
		/// <summary>
		/// Ann, added through EditBrusher and brushing with Dusty (so Home queues Dusty's book first, and its download
		/// fails), has earned Dusty stickers as the game gives them (an achievement sticker first when asked, then brushing
		/// stickers), and opens the sticker book from Home.
		/// </summary>
		static TestGame AtShelf(int brushStickers, bool achievement = false)
		{
			var game = new TestGame(null, null, h => File.WriteAllText(Path.Combine(h.ContentDir, "resourcesbundle"), "Assets/AssetBundles/Intro_MICKEY.prefab"));
			game.AddBrusher();
			var brusher = Data.Runtime.currentBrusher;
			brusher.SelectCharacter(Character.DUSTY, 0);
			game.Do("tap Home");
			if (achievement)
			{
				ImageManager.says.GetNextImage(null, 0);
				brusher.AddUnlockedSticker(ImageManager.says.achieveAward);
			}
			for (int i = 0; i < brushStickers; i++)
			{
				ImageManager.says.GetNextImage();
				brusher.AddUnlockedSticker(ImageManager.says.brushAward);
			}
			game.Do("tap stickerButton", "wait 2");
			Assert.Equal("StickerBook", game.State);
			return game;
		}

		/// <summary>Swipes from the first book (Lightning McQueen's) to Dusty's and opens it.</summary>
		static StickerBookLogic OpenDusty(TestGame game)
		{
			game.Do("swipe left", "tap Book_DUSTY", "wait 1");
			Assert.Contains("buttons: Back", game.Screen());
			return UnityEngine.Object.FindObjectOfType<StickerBookLogic>();
		}

		static string[] Page(StickerBookLogic book) { return book.pages[0].stickerButton.Select(b => b.disTexture.mainTexture.name).ToArray(); }

		[Fact]
		public void EarnedStickersAppearOnTheirBooksFirstPage_OnePastThePrefetchedOnesOnceItsBookIsDownloaded()
		{
			using (var game = AtShelf(3))
			{
				var book = OpenDusty(game);
				Assert.Equal(new[] { "Book_DUSTY_Sticker01", "Book_DUSTY_Sticker02", "noDownload_small" }.Concat(Enumerable.Repeat("emptySticker", 5)), Page(book));
				Assert.Contains("button forwardButton", game.Screen());
				DownloadTests.MakeZip(game, "Book_DUSTY");
				game.Do("tap downloading");
				string sticker = Path.Combine(game.SaveDir, "Book_DUSTY_Sticker03.jpg");
				DownloadTests.WaitFor(game, () => File.Exists(sticker));
				game.Do("tap Back", "wait 1");
				OpenDusty(game);
				Assert.Equal(File.ReadAllBytes(sticker), ((UnityEngine.Texture2D)book.pages[0].stickerButton[2].disTexture.mainTexture).EncodeToJPG());
			}
		}

		[Fact]
		public void OnlyTheFocusedBookTakesTaps_ALockedOneSaysHowToUnlockIt()
		{
			using (var game = AtShelf(1))
			{
				game.Do("tap Book_DUSTY");
				Assert.Contains("buttons: Home", game.Screen());
				game.Do("tap Book_LIGHTNING_MCQUEEN");
				Assert.Contains("text messageLabel: GetBrushToUnlock", game.Screen());
				game.Do("tap SingleButton");
				Assert.DoesNotContain("PopupPanel", game.Screen());
				Assert.Contains("buttons: Home", game.Screen());
			}
		}

		[Fact]
		public void AStickerOpensLargeAndCloses_ThenBackGoesToTheShelfAndHome()
		{
			using (var game = AtShelf(2))
			{
				OpenDusty(game);
				game.Do("tap PageA/Sticker2");
				Assert.Contains("panel: StickerDisplayPanel", game.Screen());
				Assert.DoesNotContain("DownloadingOverlay", game.Screen());
				Assert.Equal("Book_DUSTY_Sticker02", UnityEngine.Object.FindObjectOfType<StickerDisplayPanel>().imageToShow.mainTexture.name);
				game.Do("tap clearButton");
				Assert.DoesNotContain("StickerDisplayPanel", game.Screen());
				Assert.Contains("panel: DownloadingOverlay", game.Screen()); // the download that failed at Home is not idle
				game.Do("tap Back", "wait 1");
				Assert.Contains("buttons: Home", game.Screen());
				game.Do("tap Book_LIGHTNING_MCQUEEN");
				Assert.Contains("GetBrushToUnlock", game.Screen()); // the shelf is back at its first book
				game.Do("tap SingleButton", "wait 1", "tap Home", "wait 2");
				Assert.Equal("Home", game.State);
			}
		}

		[Fact]
		public void PageAndStickerIndexRules()
		{
			using (var game = AtShelf(9, achievement: true))
			{
				var book = OpenDusty(game);
				// Only the achievement sticker (a positive achievementID) shows its achievement's badge.
				Assert.Equal(new[] { true, false }, book.pages[0].stickerButton.Take(2).Select(b => b.disAchieve.enabled));
				Assert.Equal("Thumbs", book.pages[0].stickerButton[0].disAchieve.spriteName);
				// Ten stickers: eight a page, and at least three pages, turning round at both ends.
				game.Do("tap StickerBookPanel/forwardButton", "wait 2");
				Assert.Equal(2, book.currentPage);
				Assert.Equal(2, Page(book).Count(n => n != "emptySticker"));
				game.Do("tap Sticker8");
				Assert.DoesNotContain("StickerDisplayPanel", game.Screen());
				game.Do("swipe left", "wait 2", "tap StickerBookPanel/forwardButton", "wait 2");
				Assert.Equal(1, book.currentPage);
				game.Do("tap StickerBookPanel/backButton", "wait 2");
				Assert.Equal(3, book.currentPage);
				Assert.All(Page(book), n => Assert.Equal("emptySticker", n));
			}
		}
	}
}
