/*
 * Covers a brushing session from Home or BrushOrScan through the intro, the bubble-brushing
 * stopwatch, the pause menu and the end panel, plus Brusher's calendar rules. WithBrusher creates
 * a brusher, optionally goes Home and sets training mode on the shared persistent data, and
 * StartBrushing takes a session as far as BubbleBrushing. Today reads the current brusher's last
 * calendar entry, which is the one a brushing marks. HalfOfDay is fixed once, when the class
 * loads: before 12 it is Morning, otherwise Evening.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	public class HomeTests
	{
		static readonly string HalfOfDay = DateTime.Now.Hour < 12 ? "Morning" : "Evening";

		/// <summary>
		/// A new brusher Ann added through EditBrusher, which goes on to BrushOrScan, then Home; the content folder's
		/// resources bundle holds Mickey's and Jack's intros.
		/// </summary>
		static TestGame WithBrusher(bool home = true, bool trainingMode = false)
		{
			// The bundle lists two intros because one test switches to the second character.
			var game = new TestGame(null, null, h => File.WriteAllText(Path.Combine(h.ContentDir, "resourcesbundle"), "Assets/AssetBundles/Intro_MICKEY.prefab\nAssets/AssetBundles/Intro_INCREDIBLES.prefab"));
			game.AddBrusher();
			Assert.Equal("BrushOrScan", game.State);
			if (home)
			{
				game.Do("tap Home");
				Assert.Equal("Home", game.State);
			}
			// Training mode is set after reaching Home, on the shared persistent data.
			Data.Persistent.isTrainingMode = trainingMode;
			return game;
		}

		/// <summary>Taps brush, skips the intro and waits until the stopwatch has started and the pause button shows.</summary>
		static void StartBrushing(TestGame game)
		{
			game.Do("tap brushButton", "wait 2");
			Assert.Equal("CharacterIntro", game.State);
			game.Do("tap Skip", "wait 8");
			Assert.Equal("BubbleBrushing", game.State);
		}

		/// <summary>
		/// Returns null when the calendar is empty.
		/// </summary>
		static CalendarEntry Today { get { return Data.Runtime.currentBrusher.calendar.LastOrDefault(); } }

		[Fact]
		public void AFullSessionRunsTwoMinutesThenRecordsTodaysBrushingAndOkGoesToCelebrate()
		{
			using (var game = WithBrusher())
			{
				StartBrushing(game);
				// At 62 s the stopwatch is still showing and today is not yet marked, because the
				// brushing is recorded only at the end.
				game.Do("wait 62");
				Assert.Contains("panel: WatchHandler", game.Screen());
				Assert.False(Today.morning || Today.evening);
				// A further 60 s passes the two minutes, bringing the total to 122 s.
				game.Do("wait 60");
				Assert.Contains("button okayButton", game.Screen());
				// Exactly one half is marked, and it matches the clock.
				Assert.True(HalfOfDay == "Morning" ? Today.morning && !Today.evening : Today.evening && !Today.morning);
				Assert.Single(Data.Runtime.currentBrusher.stickerUnlocks, s => s.achieveIndex < 0);
				// The saved copy already holds the entry, so recording also saves.
				Assert.Equal(Today.morning, StateStorage.LoadData<PersistentData>(Data.PersistentKey, true).brushers.Single().calendar.Single().morning);
				game.Do("tap okayButton");
				Assert.Equal("Celebrate", game.State);
			}
		}

		[Fact]
		public void FromBrushOrScanInTrainingModeTheIntroEndsByItselfAndTheStopwatchRunsOneMinute()
		{
			using (var game = WithBrusher(home: false, trainingMode: true))
			{
				// Without a Skip, waiting 10 s shows that the intro ends on its own.
				game.Do("tap brushButton", "wait 10");
				Assert.Equal("BubbleBrushing", game.State);
				// In training mode the stopwatch starts at 1 minute, so 70 s later it has
				// finished.
				Assert.Contains("text minLabel: 01", game.Screen());
				game.Do("wait 70");
				Assert.Contains("button okayButton", game.Screen());
				Assert.NotNull(Today);
			}
		}

		[Fact]
		public void WithJackSkippingTheBrushingAndTheShowGoesToThePreviewRewardThenCelebrate()
		{
			using (var game = WithBrusher(home: false))
			{
				Data.Runtime.currentBrusher.SelectCharacter(Character.INCREDIBLES, 0);
				StartBrushing(game);
				// The first Skip ends the brushing and records it; the second skips the show and
				// goes to the preview reward.
				game.Do("tap Skip");
				Assert.True(Today.morning || Today.evening);
				game.Do("tap Skip");
				Assert.Equal("CharacterPreviewReward", game.State);
				game.Do("tap okayButton");
				Assert.Equal("Celebrate", game.State);
			}
		}

		[Fact]
		public void PauseHoldsTheStopwatchUntilResume()
		{
			using (var game = WithBrusher())
			{
				StartBrushing(game);
				game.Do("tap Pause");
				string paused = game.Screen();
				Assert.Contains("panel: PausePanel", paused);
				game.Do("wait 5");
				// An unchanged screen after 5 s shows that the stopwatch is held.
				Assert.Equal(paused, game.Screen());
				game.Do("tap resumeButton", "wait 5");
				Assert.DoesNotContain("PausePanel", game.Screen());
				// Compares the secLabel lines before the pause and after resuming.
				Assert.NotEqual(paused.Split('\n').First(l => l.Contains("secLabel")), game.Screen().Split('\n').First(l => l.Contains("secLabel")));
			}
		}

		[Fact]
		public void RestartFromPauseStartsTheCountdownAndStopwatchOver()
		{
			using (var game = WithBrusher())
			{
				StartBrushing(game);
				// Restarting after 20 s resets the stopwatch to 02:00, so 130 s is needed to reach
				// the end panel.
				game.Do("wait 20", "tap Pause", "tap restartButton");
				string screen = game.Screen();
				Assert.DoesNotContain("PausePanel", screen);
				Assert.Contains("text minLabel: 02", screen);
				Assert.Contains("text secLabel: 00", screen);
				game.Do("wait 130");
				Assert.Contains("button okayButton", game.Screen());
			}
		}

		[Fact]
		public void HomeFromPauseEndsTheSessionUnrecorded()
		{
			using (var game = WithBrusher())
			{
				StartBrushing(game);
				game.Do("tap Pause", "tap homeButton");
				Assert.Equal("Home", game.State);
				// 130 s covers a whole session, so nothing is recorded later either.
				game.Do("wait 130");
				Assert.False(Today.morning || Today.evening);
			}
		}

		[Fact]
		public void BrushingAgainInTheSameHalfOfTheDayShowsTheAlreadyBrushedPopup()
		{
			using (var game = WithBrusher())
			{
				// Brush marks the current half directly, so the brush button is refused.
				Data.Runtime.currentBrusher.Brush();
				game.Do("tap brushButton");
				Assert.Equal("Home", game.State);
				Assert.Contains("AlreadyBrushed" + HalfOfDay, game.Screen());
			}
		}

		[Fact]
		public void BrushingAfterHomeCalendarHomeGivesOneIntro_AndALastEntryAYearAgoDoesNotBlockToday()
		{
			using (var game = WithBrusher(home: false))
			{
				// After a Home, calendar, Home round trip, only one intro instance may exist when
				// brushing, which is checked by CharRef.
				game.Do("tap Home", "tap calendarButton", "wait 3", "tap Home", "wait 2");
				Assert.Equal("Home", game.State);
				Data.Runtime.currentBrusher.calendar.Clear();
				// A full entry on the same date a year earlier must not count as today.
				Data.Runtime.currentBrusher.calendar.Add(new CalendarEntry { date = DateTime.Now.AddYears(-1), morning = true, evening = true });
				game.Do("tap brushButton", "wait 2");
				Assert.Equal("CharacterIntro", game.State);
				Assert.Single(UnityEngine.Object.FindObjectsOfType<CharRef>());
			}
		}

		[Fact]
		public void BrusherCalendarRules()
		{
			using (var game = WithBrusher())
			{
				var brusher = Data.Runtime.currentBrusher;
				Assert.Equal(0, brusher.CurrentDay);
				brusher.startDate = DateTime.Now.AddDays(-3);
				// CurrentDay counts whole days since startDate, so a start 3 days back gives 3.
				Assert.Equal(3, brusher.CurrentDay);

				// Yesterday's entry is kept and today's is a new one; brushing marks today's half of the day once.
				brusher.calendar.Add(new CalendarEntry { date = DateTime.Now.AddDays(-1), morning = true, evening = true });
				brusher.Brush();
				// A second Brush in the same half adds no entry and leaves the counter at 1.
				brusher.Brush();
				Assert.Equal(2, brusher.calendar.Count);
				// TodayProgress is the same object as the last calendar entry.
				Assert.Same(brusher.TodayProgress, Today);
				Assert.Equal(DateTime.Now.Hour < 12, Today.morning);
				Assert.Equal(DateTime.Now.Hour >= 12, Today.evening);
				Assert.Equal(1, brusher.AppRateCounter);
			}
		}
	}
}
