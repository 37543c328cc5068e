/*
 * These tests open the calendar book for the current month, taken from the clock, after placing
 * brushing entries on chosen days. They check the stars, achievement icons, month paging, the
 * weekday layout of the grid, and how parent edits add or remove brush stickers. Two setups are
 * used: Calendar, from a child's Home, and ParentCalendar, which goes through Settings and the age
 * gate after a restart.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CalendarTests
	{
		/// <summary>
		/// This is day 1 of today's month, so Month.AddDays(n - 1) is day n.
		/// </summary>
		static readonly DateTime Month = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
		/// <summary>The first brushed day: the 15th, or the 18th when today is the 15th or 16th, whose empty entry Home adds.</summary>
		static readonly int D = DateTime.Now.Day == 15 || DateTime.Now.Day == 16 ? 18 : 15;

		/// <summary>
		/// The US culture fixes the English month name and a four-digit year, whatever the
		/// machine's locale.
		/// </summary>
		static string Shown(DateTime month) { return "book page: PageB: " + month.ToString("MMMM yyyy", new CultureInfo("en-US")); }

		/// <summary>Ann, made through EditBrusher, brushed on the morning of day D and all the next day, which gave her first achievement; then her calendar from Home.</summary>
		static TestGame Calendar()
		{
			var game = new TestGame();
			game.AddBrusher().Do("tap Home");
			// With D of 15, AddDays(14) is the 15th (morning only, a half star) and AddDays(15) is
			// the 16th (morning and evening, a full star).
			Data.Runtime.currentBrusher.calendar.Add(new CalendarEntry { date = Month.AddDays(D - 1), morning = true });
			Data.Runtime.currentBrusher.calendar.Add(new CalendarEntry { date = Month.AddDays(D), morning = true, evening = true });
			// Checking on day D+1 awards Ann's first achievement, whose Thumbs icon is expected on
			// that day.
			AchievementManager.Instance.CheckDaysAchievement(Month.AddDays(D));
			game.Do("tap calendarButton", "wait 3");
			Assert.Equal("Calendar", game.State);
			return game;
		}

		/// <summary>Brushers Ann and Bob saved; after a restart, from SelectBrusher, Settings past the age gate, edit calendar, then Ann chosen.</summary>
		static TestGame ParentCalendar()
		{
			string save;
			using (var first = new TestGame())
			{
				// The first AddBrusher makes Ann; Back leaves her edit screen so that Bob can be
				// added as well.
				first.AddBrusher().Do("tap Back");
				first.AddBrusher("Bob");
				save = first.SaveDir;
			}
			var game = new TestGame(save);
			game.Do("tap Settings");
			// Tapping each digit of the gate pattern opens the parent settings.
			foreach (int n in game.GatePattern()) game.Do("tap " + n);
			game.Do("tap editCalendarButton", "wait 3");
			Assert.Contains("panel: ParentBrusherSelect", game.Screen());
			game.Do("tap Ann", "wait 3");
			Assert.Contains("text brusherName: Ann", game.Screen());
			return game;
		}

		/// <summary>
		/// Each edit taps a day, a star and done, then waits 1 second for the edit panel to close.
		/// </summary>
		static void Edit(TestGame game, string day, string star) { game.Do("tap " + day, "tap CalendarEdit/" + star, "tap CalendarEdit/doneButton", "wait 1"); }

		/// <summary>
		/// Brush stickers are those with a negative achievementID, and AddDays(day - 1) is that day
		/// of this month.
		/// </summary>
		static int BrushStickersOn(int day) { return Data.Runtime.currentBrusher.stickerUnlocks.Count(s => s.achievementID < 0 && s.when.Date == Month.AddDays(day - 1)); }

		/// <summary>The screen's texts and sprites without the parent names and the fonts the host puts beside them.</summary>
		static string Plain(string screen) { return System.Text.RegularExpressions.Regex.Replace(System.Text.RegularExpressions.Regex.Replace(screen, @"  button [^\n]*\n| \(font [^)\n]*\)", ""), @"(text|sprite) [^:\n]*/", "$1 "); }

		[Fact]
		public void TheCalendarShowsThisMonthWithEachDaysHalfOrFullStarAndAchievement()
		{
			using (var game = Calendar())
			{
				string screen = game.Screen();
				Assert.Contains(Shown(Month), screen);
				// Day D shows a half star, D+1 a full star with the Thumbs icon, and D+2 and D+3
				// show only their numbers.
				Assert.Contains(string.Format("text dayNumber: {0}\n  sprite halfStar: HalfStar\n  text dayNumber: {1}\n  sprite fullStar: FullStar\n  sprite achievementIcon: Thumbs\n  text dayNumber: {2}\n  text dayNumber: {3}", D, D + 1, D + 2, D + 3), Plain(screen));
			}
		}

		[Fact]
		public void SwipesAndArrowsTurnToThePreviousAndNextMonth()
		{
			using (var game = Calendar())
			{
				// Swiping right goes back a month, the arrow comes forward, and swiping left goes
				// to the next month, which has no entries and so no full star.
				Assert.Contains(Shown(Month.AddMonths(-1)), game.Do("swipe right", "wait 2"));
				Assert.Contains(Shown(Month), game.Do("tap nextMonthButton", "wait 2"));
				Assert.Contains(Shown(Month.AddMonths(1)), game.Do("swipe left", "wait 2"));
				Assert.DoesNotContain("fullStar", game.Screen());
			}
		}

		[Fact]
		public void TappingADayWithAnAchievementShowsItAndClearGoesBack()
		{
			using (var game = Calendar())
			{
				// Day D has no achievement and opens no panel; day D+1 shows the BrushedOnce name
				// and description.
				game.Do("tap " + D);
				Assert.DoesNotContain("AchieveDisplayPanel", game.Screen());
				game.Do("tap " + (D + 1));
				Assert.Contains("panel: AchieveDisplayPanel\n  text achieveDescript: BrushedOnceDescription\n  text DisplayText: BrushedOnceName", Plain(game.Screen()));
				game.Do("tap clearButton", "wait 1");
				Assert.DoesNotContain("AchieveDisplayPanel", game.Screen());
			}
		}

		[Fact]
		public void ThePageLaysTheMonthOutFromItsFirstWeekday()
		{
			using (var game = Calendar())
			{
				foreach (var month in new[] { Month, Month.AddMonths(-1) })
				{
					var days = UnityEngine.Object.FindObjectsOfType<Ui3dBookPage>().Single().GetComponentInChildren<CalendarPage>().calendarGrid.GetComponentsInChildren<CalendarDayPanel>();
					// DayOfWeek counts from Sunday as 0, so the grid starts on Sunday. Of its 42
					// cells (six weeks), a month starting on a Wednesday with 30 days fills cells
					// 3 to 32, and only those are white and numbered.
					int first = (int)month.DayOfWeek, count = DateTime.DaysInMonth(month.Year, month.Month);
					Assert.Equal(Enumerable.Range(1, count).Select(d => d.ToString()), days.Skip(first).Take(count).Select(d => d.dayNumber.text));
					Assert.Equal(Enumerable.Range(0, 42).Select(i => i >= first && i < first + count), days.Select(d => d.backSprite.color == Color.white));
					// Swiping right moves the page to the previous month for the second pass.
					game.Do("swipe right", "wait 2");
				}
			}
		}

		[Fact]
		public void AParentEditFromNoneToFullShowsTheFullStarAndAddsTwoStickers()
		{
			using (var game = ParentCalendar())
			{
				// ParentCalendar has no entries, so day 17 goes from none to full: two brush
				// stickers, and Ann's single stored entry has evening set.
				Edit(game, "17", "fullStar");
				Assert.Contains("text dayNumber: 17\n  sprite fullStar: FullStar", Plain(game.Screen()));
				Assert.Equal(2, BrushStickersOn(17));
				Assert.True(Data.Persistent.brushers.Single(b => b.name.DecryptData() == "Ann").calendar.Single().evening);
			}
		}

		[Fact]
		public void ChoosingAnAlbumInTheEditAwardsTheDaysStickersFromItsBook()
		{
			using (var game = ParentCalendar())
			{
				var ann = Data.Runtime.currentBrusher;
				// Two stickers with achievementID -1 make the Mickey and BB8 books (Album9 and
				// Album21) available. Picking Album21 then awards day 17's stickers (AddDays(16))
				// as BB8, while her selected character stays MICKEY.
				ann.AddUnlockedSticker(new StickerUnlocked { character = Character.MICKEY, achievementID = -1, when = Month });
				ann.AddUnlockedSticker(new StickerUnlocked { character = Character.BB8, achievementID = -1, when = Month });
				game.Do("tap 17");
				Assert.Contains("button dragPanel/Album9\n  button dragPanel/Album21\n", game.Screen());
				game.Do("tap Album21", "tap CalendarEdit/fullStar", "tap CalendarEdit/doneButton", "wait 1");
				Assert.Contains("sprite albumDisplay/albumIcon: Book_BB8", game.Screen());
				Assert.Equal(2, ann.stickerUnlocks.Count(s => s.character == Character.BB8 && s.when.Date == Month.AddDays(16)));
				Assert.Equal(Character.MICKEY, ann.selectedCharacter);
			}
		}

		[Fact]
		public void EditingAStarDownRemovesThatDaysBrushStickersAndNoneRemovesTheDay()
		{
			using (var game = ParentCalendar())
			{
				// The count follows the star: half gives 1, full 2, half 1 again, and none gives 0
				// and also removes the day's calendar entry.
				Edit(game, "17", "halfStar");
				Assert.Equal(1, BrushStickersOn(17));
				Edit(game, "17", "fullStar");
				Assert.Equal(2, BrushStickersOn(17));
				Edit(game, "17", "halfStar");
				Assert.Equal(1, BrushStickersOn(17));
				Edit(game, "17", "noStar");
				Assert.Equal(0, BrushStickersOn(17));
				Assert.Empty(Data.Runtime.currentBrusher.calendar);
			}
		}
	}
}
