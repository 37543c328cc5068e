// The host's set-up of what the Main scene holds for Home and brushing: the character intro roots, the intro prefabs of the resources bundle, the Home panel's glint and the fireworks.
using System;
using System.Linq;
using UnityEngine;

namespace Player
{
	public partial class GameHost
	{
		void SetUpBrushing()
		{
			var intro = Root<CharIntroRoots>();
			if (intro == null) return;
			// One CharacterRoot per character, each listening to the AR manager for its own.
			intro.roots = Enum.GetValues(typeof(Character)).Cast<Character>().Select(c =>
			{
				var root = AddChild<CharacterRoot>(intro, c.ToString());
				root.whichChar = c;
				Fill(root, 1);
				return root;
			}).ToArray();

			// Each character's intro in the resources bundle (a test lists it in <content>/resourcesbundle) is a
			// prefab with its CharRef, whose clip plays 8 s; hackDelay ends the intro when the clip stops, as the
			// clip's end event would.
			foreach (var data in Resources.Load<CharacterList>("CharacterList").Characters.Where(d => !d.IsMovie))
			{
				var charRef = Asset<CharRef>(data.AnimationPrefab);
				charRef.hackDelay = true;
				charRef.characterAnim.clip = new AnimationClip { name = "Intro", length = 8f };
				Resources.Registered[data.AnimationPrefab] = charRef.gameObject;
			}

			// The Home panel's glint, a tween of the scene (UITweener is abstract).
			var home = Root<HomePanel>();
			if (home != null) home.glintTween = AddChild<TweenAlpha>(home, "glintTween");
			// A new toothbrush is due every three months: Home prompts for one from a brusher's 90th day.
			var homeLogic = Root<HomeLogic>();
			if (homeLogic != null) homeLogic.daysBeforeBuyPrompt = 90;

			// The rocket the fireworks show launches.
			var brushing = Root<BubbleBrushingLogic>();
			if (brushing != null) brushing.bubbleStuff.fireWorkShow.fireWork = new[] { Asset<FireWork>("FireWork", typeof(Rigidbody)).gameObject };
		}

		/// <summary>A prefab (an asset outside the scene) with the component, its references filled as a scene's are.</summary>
		T Asset<T>(string name, params Type[] others) where T : Component
		{
			bool was = Engine.creatingAssets;
			Engine.creatingAssets = true;
			var c = new GameObject(name, others).AddComponent<T>();
			Fill(c, 1);
			Engine.creatingAssets = was;
			return c;
		}
	}
}
