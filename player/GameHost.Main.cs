// The host's set-up of the Main scene: the game's root objects, as the scene file would hold them.
using System;
using System.Linq;
using UnityEngine;

namespace Player
{
	public partial class GameHost
	{
		/// <summary>The scene's managers, each a root object of its own.</summary>
		static readonly string[] MainManagers =
		{
			"Data", "GuiManager", "ButtonBar", "PopUpLogic", "Transition", "CharacterManager", "ImageManager",
			"AchievementManager", "FXManager", "DownloadManager", "Downloader", "DownloadProgressLogic",
			"AugmentedRealityManager", "CharIntroRoots", "PosePicker", "ARKitModeManager", "AudioController", "UICamera"
		};

		void SetUpMain()
		{
			var fsm = (DalvarenFSM)AddRoot("DalvarenFSM");
			foreach (var t in GameAssembly.GetTypes().Where(t => typeof(StateBase).IsAssignableFrom(t) && t != typeof(StateBase) && !t.IsAbstract))
			{
				string state = t.Name.EndsWith("Logic") ? t.Name.Substring(0, t.Name.Length - 5) : t.Name;
				if (state.EndsWith("Panel")) state = state.Substring(0, state.Length - 5);
				AddRoot(t.Name, state, fsm.transform);
			}
			foreach (var name in MainManagers) AddRoot(name);
			foreach (var t in GameAssembly.GetTypes().Where(t => typeof(GuiPanel).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(GuiPanel) && t != typeof(GenericPanel)))
				AddRoot(t.Name);
			var camera = new GameObject("Main Camera") { tag = "MainCamera" };
			camera.AddComponent<Camera>();

			var characters = Root<CharacterManager>();
			if (characters != null) Set(characters, "_characters", Resources.Load<CharacterList>("CharacterList"));

			var transition = Root<Transition>();
			if (transition != null)
			{
				// The transition numbers the game passes (character effect indexes 0 to 10).
				Set(transition, "transitionTimes", Enumerable.Repeat(1f, 11).ToArray());
				Set(transition, "transitionSounds", Enumerable.Repeat("", 11).ToArray());
				Set(transition, "fxTransitions", Enumerable.Range(0, 11).Select(i => AddChild<FXTrigger>(transition, "FX" + i)).ToArray());
			}
		}

		void AfterFill(string scene)
		{
			var bar = UnityEngine.Object.FindObjectOfType<ButtonBar>();
			if (bar == null) return;
			foreach (var b in new[] { bar.leftButton, bar.rightButton, bar.middleButton }) AddChild<UISprite>(b, "Icon");
		}
	}
}
