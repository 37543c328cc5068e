/*
 * Groups smaller checks: choosing the language from the device culture and swapping label fonts,
 * the development overlays, the gallery's thumbnail layout, the range decoder's bit-tree reads,
 * and the extraction of a shipped sticker name file. Each test builds its own TestGame and
 * inspects either the screen dump or component state.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SevenZip.Compression.RangeCoder;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class RemainingTests
	{
		// LanguageSet: the device language, Latin-American Spanish by its region code, any Hong Kong culture as Traditional Chinese.
		[Theory]
		[InlineData("fr-FR", "French", false, "La caméra sert à scanner les produits.")]
		[InlineData("es-419", "Spanish", true, "CameraPermission")]
		[InlineData("en-HK", "ChineseTraditional", false, "CameraPermission")]
		public void TheLanguageFollowsTheDeviceCulture(string culture, string language, bool latinAmerican, string text)
		{
			// The culture is set in setUp, so the language is chosen at startup.
			var game = new TestGame(setUp: h => h.Culture = culture);
			Assert.Equal(language, Localization.instance.currentLanguage);
			// Only the es-419 region code sets the Latin-American flag.
			Assert.Equal(latinAmerican, Localization.instance.isLatinAmerican);
			// French has a translation, while the other cases show the bare key.
			Assert.Contains("text messageLabel: " + text, game.Screen());
		}

		[Fact]
		public void TheScenesLabelsTakeTheFontOfTheLanguageAndTheLKeyMovesOn()
		{
			var log = new StringWriter();
			// Debug output is redirected to catch any exception logged during startup.
			var game = new TestGame(setUp: h => { h.Culture = "fr-FR"; UnityEngine.Debug.Output = log; });
			Assert.Contains("text messageLabel: La caméra sert à scanner les produits. (font FrenchRegular)", game.Screen());
			// The L key moves on to the next language; the label's text stays the same and only
			// its font changes.
			game.Do("key L");
			Assert.Equal("English", Localization.instance.currentLanguage);
			Assert.Contains("text messageLabel: La caméra sert à scanner les produits. (font EnglishRegular)", game.Screen());
			Assert.DoesNotContain("Exception", log.ToString()); // LanguageSet's first OnLocalize reached no LocalizeFont before its Start
		}

		[Fact]
		public void TheDevelopmentOverlaysShowTheBuildNumberAndThePlusListsTheBrushers()
		{
			var game = new TestGame().AddBrusher();
			Assert.Contains("gui label Build Number: 1", game.Screen());
			Assert.DoesNotContain("gui label Ann", game.Screen());
			game.Do("tap +");
			// The + button opens a list with a - button above each brusher's name.
			Assert.Contains("gui button -\ngui label Ann", game.Screen());
			game.Do("wait 1");
			Assert.True(PlayerPrefs.HasKey(Data.PersistentKey)); // the open list keeps the saved data until Clear Users
		}

		[Fact]
		public void TheGalleryFlipsItsThumbnailsAroundTheSelectedOne()
		{
			var game = new TestGame();
			var go = new GameObject("Gallery");
			// The gallery stays inactive while its books are assigned, so activating it sets it up
			// with them.
			go.SetActive(false);
			var gallery = go.AddComponent<UniflowGallery>();
			gallery.books = Enumerable.Range(0, 3).Select(i => new GameObject("Book" + i)).ToList();
			gallery.galleryLayout = UniflowGallery.EUniflowGalleryLayout.Horizontal;
			go.SetActive(true);
			game.Do("wait 1");
			// Each thumbnail 0.35 apart; the selected one comes 0.5 forward, the others move 0.75 to their side.
			string Layout() { return string.Join(" ", go.GetComponentsInChildren<UniflowThumbnail>().Select(t => t.transform.localPosition).Select(p => p.x.ToString("0.00") + "," + p.z.ToString("0.00"))); }
			// Thumbnail 1 sits at 0.35 + 0.75 = 1.10 and thumbnail 2 at 0.70 + 0.75 = 1.45, while
			// the selected thumbnail 0 stays at x 0 and comes 0.5 forward.
			Assert.Equal("0.00,-0.50 1.10,0.00 1.45,0.00", Layout());
			gallery.selectedThumbnail = 2;
			game.Do("wait 1");
			Assert.Equal(2, gallery.selectedThumbnail);
			// Selecting 2 moves the gallery to -0.70, which is -2 × 0.35, to centre it.
			Assert.Equal(-0.7f, go.transform.localPosition.x, 3);
			// Thumbnails 0 and 1 now shift 0.75 to the left, giving -0.75 and 0.35 - 0.75 = -0.40,
			// while thumbnail 2 stays at 0.70 and comes forward.
			Assert.Equal("-0.75,0.00 -0.40,0.00 0.70,-0.50", Layout());
		}

		[Fact]
		public void TheRangeDecoderReadsSymbolsWorkedOutByHand()
		{
			// A 3-bit tree yields symbols from 0 to 7.
			var tree = new BitTreeDecoder(3);
			tree.Init();
			var decoder = new Decoder();
			decoder.Init(new MemoryStream(new byte[] { 0x00, 0xAB, 0x27, 0xF9, 0x00, 0x00 }));
			// The three Decode calls share the same decoder and tree state, so the expected
			// symbols depend on the order of the calls.
			Assert.Equal(new uint[] { 5, 2, 7 }, new[] { tree.Decode(decoder), tree.Decode(decoder), tree.Decode(decoder) });
		}

		[Fact]
		public void TheShippedStickerNameFileIsExtractedToTheSaveFolder()
		{
			var game = new TestGame();
			var book = new GameObject("StickerBookList").AddComponent<StickerBookList>();
			book.stickerList = new List<string>();
			// The wait lets the shipped file be copied into the save folder and read into
			// stickerList.
			book.CreateNameArray("Book_LIGHTNING_MCQUEEN");
			game.Do("wait 0.5");
			string copy = Path.Combine(game.SaveDir, "Book_LIGHTNING_MCQUEEN.txt");
			Assert.Equal(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "hash", "Book_LIGHTNING_MCQUEEN.txt")), File.ReadAllText(copy));
			Assert.Equal(12, book.stickerList.Count);
			// Names are numbered from 01, so index i holds sticker i + 1.
			Assert.Equal("Book_LIGHTNING_MCQUEEN_Sticker11", book.stickerList[10]);
		}
	}
}
