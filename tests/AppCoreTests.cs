/*
 * These tests cover the app's core. They show that components run their Update in simulated time,
 * that the first-run popups appear once per save directory, and that the state machine keeps a
 * history stack. The last test checks that GuiManager shows and hides panels.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class AppCoreTests
	{
		[Fact]
		public void PlayerLoopRunsAGameComponentsUpdateAndCoroutineInSimulatedTime()
		{
			using (var game = new TestGame())
			{
				var go = new GameObject("meter");
				var meter = go.AddComponent<VUController>();
				var eye = go.AddComponent<CharacterEyeController>();
				// A material with no shader still gives the eye controller somewhere to write its
				// texture offset.
				eye.eyeMaterial = new Material((Shader)null);
				go.transform.localPosition = new Vector3(0.5f, 0, 0.25f);
				Assert.Equal(0f, meter.decibelLevelMeter);
				// One 0.1-second run is expected to set the offset to (5, 2.5), ten times the
				// local x and z of 0.5 and 0.25, and to move the meter from 0 to negative
				// infinity.
				game.Host.Run(0.1f);
				Assert.Equal(new Vector2(5f, 2.5f), eye.eyeMaterial.mainTextureOffset);
				Assert.True(float.IsNegativeInfinity(meter.decibelLevelMeter));
			}
		}

		[Fact]
		public void FirstRunShowsCameraPermissionThenWhatsNewThenSelectBrusher()
		{
			using (var game = new TestGame())
			{
				Assert.Equal("Initialize", game.State);
				Assert.Contains("messageLabel: CameraPermission", game.Screen());
				game.Do("tap SingleButton");
				Assert.Equal("WhatsNew", game.State);
				game.Do("tap okayButton");
				Assert.Equal("SelectBrusher", game.State);
			}
		}

		[Fact]
		public void SecondRunWithTheSameSaveSkipsThePopupAndWhatsNew()
		{
			string save;
			using (var first = new TestGame())
			{
				// The first run acknowledges both popups; the second TestGame on the same save
				// directory must start at SelectBrusher without them.
				first.Do("tap SingleButton", "tap okayButton");
				save = first.SaveDir;
			}
			using (var second = new TestGame(save))
			{
				Assert.Equal("SelectBrusher", second.State);
				Assert.DoesNotContain("CameraPermission", second.Screen());
			}
		}

		[Fact]
		public void ChangeStateLeavesTheOldStateAndGoToPreviousStateReturns()
		{
			using (var game = new TestGame())
			{
				var fsm = Object.FindObjectOfType<DalvarenFSM>();
				var initialize = fsm.current;
				fsm.ChangeState(AppStates.WhatsNew);
				Assert.False(initialize.isRunning);
				Assert.True(fsm.current.isRunning);
				// ChangeState pushes the old state onto history and stops it; GoToPreviousState
				// pops it back, so after one change and one return the stack is empty.
				Assert.Same(initialize, fsm.history.Peek());
				fsm.GoToPreviousState();
				Assert.Same(initialize, fsm.current);
				Assert.Empty(fsm.history);
			}
		}

		[Fact]
		public void GuiManagerShowsAndHidesAPanel()
		{
			using (var game = new TestGame())
			{
				// The panel may be inactive. FindObjectsOfType finds only active objects, while
				// Resources.FindObjectsOfTypeAll also finds inactive ones, so the two are joined.
				var panel = Object.FindObjectsOfType<WhatsNewPanel>().Concat(Resources.FindObjectsOfTypeAll<WhatsNewPanel>()).First();
				GuiManager.ShowPanel(panel);
				Assert.True(panel.IsActive && panel.gameObject.activeInHierarchy);
				GuiManager.HidePanel(panel);
				Assert.False(panel.IsActive || panel.gameObject.activeSelf);
			}
		}
	}
}
