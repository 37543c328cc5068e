/*
 * Drives the celebration that follows a brushing, using scripted taps and waits through TestGame,
 * and checks AchievementManager's day-based rules directly. WithBrusher builds a game with a
 * brusher at Home and seeds her calendar and rate counter. Brush then walks from the brush button
 * through the intro, the brushing and the end panel into Celebrate. Phase taps one celebration
 * panel's ok button and returns the screen dump, which the tests search for the next panel. The
 * Brusher and Earned helpers read the shared Data.Runtime.currentBrusher, so they are only
 * meaningful after WithBrusher has made one.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CelebrationTests
	{
		/// <summary>A new brusher Ann made through EditBrusher, at Home, with earlier days' brushings on her calendar.</summary>
		static TestGame WithBrusher(int rateCounter = 0, params CalendarEntry[] earlier)
		{
			// The third argument writes a resources bundle listing one intro prefab into the
			// host's content folder, so the character intro can load when brushing starts.
			var game = new TestGame(null, null, h => File.WriteAllText(Path.Combine(h.ContentDir, "resourcesbundle"), "Assets/AssetBundles/Intro_MICKEY.prefab"));
			game.AddBrusher().Do("tap Home");
			// Seeded entries come from Day; for example, Day(7, evening: false) is a morning-only
			// day a week ago, which counts as half a day.
			Brusher.calendar.AddRange(earlier);
			// Each Brush adds one to this counter, as BrusherCalendarRules shows, so a start of 4
			// ends at 5 after the brushing and a start of 5 ends at 6, which is the case that
			// reaches the rate prompt.
			Brusher.AppRateCounter = rateCounter;
			return game;
		}

		static Brusher Brusher { get { return Data.Runtime.currentBrusher; } }
		/// <summary>
		/// Only unlocks with a non-negative achieveIndex count, which leaves out the daily sticker;
		/// the tests find that sticker by its negative achieveIndex.
		/// </summary>
		static int[] Earned { get { return Brusher.stickerUnlocks.Where(s => s.achieveIndex >= 0).Select(s => s.achievementID).ToArray(); } }
		/// <summary>
		/// Morning is always marked, and evening defaults to marked, so a default Day is a full
		/// day.
		/// </summary>
		static CalendarEntry Day(int daysAgo, bool evening = true) { return new CalendarEntry { date = DateTime.Now.AddDays(-daysAgo), morning = true, evening = evening }; }

		/// <summary>Brushes (the intro and the brushing skipped), waits for the end panel and goes on to Celebrate.</summary>
		static void Brush(TestGame game)
		{
			// The first Skip ends the intro, and the second, after the wait of 8 s that reaches
			// BubbleBrushing, ends the brushing. okayButton closes the end panel, and each wait
			// gives the next transition time to finish.
			game.Do("tap brushButton", "wait 2", "tap Skip", "wait 8", "tap Skip", "wait 3", "tap okayButton", "wait 2");
			Assert.Equal("Celebrate", game.State);
		}

		/// <summary>
		/// The button is found by the path panel/okButton, and the wait of 3 s lets the next panel
		/// appear before the screen is read.
		/// </summary>
		static string Phase(TestGame game, string panel) { game.Do("tap " + panel + "/okButton", "wait 3"); return game.Screen(); }

		[Fact]
		public void ACelebrationShowsTheNewStickerTodaysStarTheAchievementAndItsStickerThenHome()
		{
			// A counter of 4 becomes 5 after this brushing, which is below the prompt, so the flow
			// ends at Home after phase four.
			using (var game = WithBrusher(rateCounter: 4))
			{
				Brush(game);
				var one = Resources.FindObjectsOfTypeAll<CelebratePhaseOnePanel>().Single();
				// A new brusher has exactly one daily sticker, and it is image 0.
				Assert.Equal(0, Brusher.stickerUnlocks.Single(s => s.achieveIndex < 0).imageIndex);
				Assert.Same(ImageManager.says.currentSticker, one.stickerTexture.mainTexture);
				string two = Phase(game, "CelebratePhaseOnePanel");
				// One brushing so far today gives a half star and the BrushedOnce text.
				Assert.Contains("sprite starSprite: StarHalfLarge", two);
				Assert.Contains("text brushCount: BrushedOnce", two);
				Assert.Contains("sprite achievementSprite: Thumbs", Phase(game, "CelebratePhaseTwoPanel"));
				// By phase four, achievement 1's sticker has been assigned image index 1.
				Assert.Contains("panel: CelebratePhaseFourPanel", Phase(game, "CelebratePhaseThreePanel"));
				Assert.Equal(1, Brusher.stickerUnlocks.Single(s => s.achievementID == 1).imageIndex);
				string home = Phase(game, "CelebratePhaseFourPanel");
				Assert.Equal("Home", game.State);
				Assert.DoesNotContain("CelebratePhase", home);
			}
		}

		[Fact]
		public void AfterSixAndAHalfDaysTodaysBrushingEarnsTheWeekAchievement()
		{
			// Six full days plus a morning-only day a week ago make 6.5 days, so today's half
			// completes seven.
			using (var game = WithBrusher(0, Day(7, evening: false), Day(6), Day(5), Day(4), Day(3), Day(2), Day(1)))
			{
				Brush(game);
				// The week achievement is dated today, the day of the brushing that completed it.
				Assert.Equal(DateTime.Today, Brusher.stickerUnlocks.Single(s => s.achievementID == 2).when.Date);
				Assert.DoesNotContain(6, Earned);
				Phase(game, "CelebratePhaseOnePanel");
				Assert.Contains("panel: CelebratePhaseThreePanel", Phase(game, "CelebratePhaseTwoPanel"));
			}
		}

		[Fact]
		public void TheSixthBrushingEndsAtTheRatePromptAndLaterGoesHome()
		{
			// A counter of 5 becomes 6 after this brushing, so RateApp follows phase four instead
			// of Home.
			using (var game = WithBrusher(rateCounter: 5))
			{
				Brush(game);
				foreach (var p in new[] { "One", "Two", "Three", "Four" }) Phase(game, "CelebratePhase" + p + "Panel");
				Assert.Equal("RateApp", game.State);
				Assert.Contains("panel: RateAppPanel", game.Screen());
				// Reading the saved data back from storage shows that the prompt flag was
				// persisted, not only set in memory.
				Assert.True(StateStorage.LoadData<PersistentData>(Data.PersistentKey, true).HasPromptedRatePopup);
				game.Do("tap cancelButton", "wait 1");
				Assert.Equal("Home", game.State);
			}
		}

		[Fact]
		public void ReportingAProblemOpensMailPastTheGateAndAFailedGateGoesHome()
		{
			using (var game = WithBrusher())
			{
				// The first round reports a problem and passes the parent gate; the second taps
				// rate and fails the gate with one wrong number.
				foreach (bool pass in new[] { true, false })
				{
					// Goes straight to RateApp without a celebration.
					Transition.says.Go(AppStates.RateApp);
					game.Do("wait 2", "tap " + (pass ? "reportProblemButton" : "rateAppButton"));
					int[] pattern = game.GatePattern();
					// pattern[0] % 9 + 1 turns the first number into a different one for digits 0
					// to 9; for example, 4 becomes 5 and 9 wraps to 1.
					game.Do(pass ? pattern.Select(n => "tap " + n).ToArray() : new[] { "tap " + (pattern[0] % 9 + 1) });
					game.Do("wait 2");
					Assert.Equal("Home", game.State);
					// Parent mode is on only after a passed gate.
					Assert.Equal(pass, Data.Runtime.parentMode);
				}
				// Across both rounds exactly one URL is opened, the report mail from the passing
				// round.
				Assert.Equal(new[] { "mailto:support@app-support.example" }, Application.OpenedUrls);
			}
		}

		[Fact]
		public void TimeAchievementsAtTheirProgressRandomOnesInTheirWindowNoneForJack()
		{
			// The extra Day(-1) entry is dated tomorrow and must be ignored by the check.
			using (var game = WithBrusher(0, Day(7, evening: false), Day(6), Day(5), Day(4), Day(3), Day(2), Day(1), Day(-1)))
			{
				var manager = AchievementManager.Instance;
				// 6.5 up to today (tomorrow's entry does not count): the first brushing's and the first random one (days 2 to 6), not the week's.
				manager.CheckDaysAchievement(DateTime.Now);
				// Earned keeps the unlock order, so the first-brushing achievement comes before
				// random achievement 103.
				Assert.Equal(new[] { 1, 103 }, Earned);
				// Unlocks from this check carry dates from the calendar rather than the check
				// time: the last one is dated yesterday.
				Assert.Equal(DateTime.Today.AddDays(-1), Brusher.stickerUnlocks.Last().when.Date);
				// Brushing now marks today's half, bringing the total to seven days, so the next
				// check adds the week achievement 2.
				Brusher.Brush();
				manager.CheckDaysAchievement(DateTime.Now);
				Assert.Equal(new[] { 1, 103, 2 }, Earned);
				// LatestAchievement returns the most recent unlock as the same instance that
				// GetAchievementByID hands out.
				Assert.Same(manager.GetAchievementByID(2), manager.LatestAchievement());

				// 1.5 brushed: the random one is due from day 2 to 6 after the start, so not from a start yesterday, and surely from six days ago.
				foreach (int startedDaysAgo in new[] { 1, 6 })
				{
					// Only yesterday's full day and today's half remain; the week-old and tomorrow
					// entries are removed.
					Brusher.calendar.RemoveAll(e => e.date < DateTime.Today.AddDays(-1) || e.date > DateTime.Now);
					Brusher.stickerUnlocks.Clear();
					// Both the unlocks and the manager's cache are cleared, so each round judges
					// the window afresh.
					manager.ClearAchieveCache();
					// A start 1 day ago falls before the day 2 to 6 window, while a start 6 days
					// ago lies inside it.
					Brusher.startDate = DateTime.Today.AddDays(-startedDaysAgo);
					manager.CheckDaysAchievement(DateTime.Now);
					Assert.Equal(startedDaysAgo == 6, Earned.Contains(103));
				}

				Brusher.stickerUnlocks.Clear();
				manager.ClearAchieveCache();
				// After switching character, the same calendar earns no time achievements and
				// LatestAchievement is null.
				Brusher.SelectCharacter(Character.INCREDIBLES, 0);
				manager.CheckDaysAchievement(DateTime.Now);
				Assert.Empty(Earned);
				Assert.Null(manager.LatestAchievement());
			}
		}

		[Fact]
		public void ADentistRewardIsKeptOnceADayAndCelebratedFromTheAchievementPhase()
		{
			using (var game = WithBrusher())
			{
				var manager = AchievementManager.Instance;
				manager.GiveDentistAchievement(Brusher, manager.GetAchievementByID((int)DentistReward.NoCavities));
				// Giving the same reward a second time on the same day keeps only one.
				manager.GiveDentistAchievement(Brusher, manager.GetAchievementByID((int)DentistReward.NoCavities));
				Assert.Single(Brusher.dentistRewards);
				// ShowDentistRewardOnDay finds today's kept reward.
				Assert.Same(Brusher.dentistRewards[0], manager.ShowDentistRewardOnDay(DateTime.Now));

				game.Do("tap Settings");
				// Taps the gate's numbers in order to reach Settings in parent mode.
				game.Do(game.GatePattern().Select(n => "tap " + n).ToArray());
				// The first visit only checks that Back from the rewards screen returns to
				// Settings.
				game.Do("tap dentistRewardsButton", "wait 1", "tap Back", "wait 1");
				Assert.Equal("Settings", game.State);
				// Choosing the next achievement and confirming gives a second reward and starts
				// Celebrate at the achievement phase, so phase one's sticker panel is skipped.
				game.Do("tap dentistRewardsButton", "wait 1", "tap nextAchieveButton", "tap okButton", "wait 2");
				Assert.Equal("Celebrate", game.State);
				string screen = game.Screen();
				Assert.Contains("sprite achievementSprite: Reward_FirstAppt", screen);
				Assert.DoesNotContain("CelebratePhaseOnePanel", screen);
				Assert.Equal(2, Brusher.dentistRewards.Count);
				Assert.Contains(Brusher.stickerUnlocks, s => s.isDentistReward && s.achievementID == (int)DentistReward.FirstAppt);
				Assert.Contains("panel: CelebratePhaseFourPanel", Phase(game, "CelebratePhaseThreePanel"));
				Assert.DoesNotContain("CelebratePhase", Phase(game, "CelebratePhaseFourPanel"));
				Assert.Equal("Home", game.State);
				// Returning Home clears the dentist-reward state.
				Assert.False(Data.Runtime.isDentistRewardState);
			}
		}
	}
}
