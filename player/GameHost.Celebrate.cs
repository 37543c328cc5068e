// The host's set-up of what the Main scene holds for the celebration: each phase panel's animation (its clip's events), the reward's path and the book covers.
using System.Linq;
using UnityEngine;

namespace Player
{
	public partial class GameHost
	{
		void SetUpCelebrate()
		{
			foreach (var panel in roots.Values.OfType<CelebratePanel>())
			{
				// The phase's clip: it waits for OK, sends the reward along its path and waits until it is collected, then ends the phase.
				var clip = new AnimationClip { name = "Celebrate", length = 2.5f };
				foreach (var e in new[] { "1 Pause", "1.5 CollectReward", "1.5 Pause", "2.5 PhaseComplete" })
					clip.AddEvent(new AnimationEvent { time = float.Parse(e.Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture), functionName = e.Split(' ')[1] });
				Ensure<Animation>(panel).clip = clip;
				// The clip's events go to the panel's own object, where its CelebrateAnimEvents is.
				Object.DestroyImmediate(panel.animEvents.gameObject);
				panel.animEvents = Ensure<CelebrateAnimEvents>(panel);
				panel.collectionPathNulls = new[] { Child(panel, "PathNull1"), Child(panel, "PathNull2") };
				// The OK button bursts stars when tapped.
				Ensure<UIButton_PlayFX>(panel.okButton).fxToPlay = new[] { FX.StarBurst };
			}
			// The four book covers (whichObject) and the seven cover images (whichImage) the sticker phases pick from.
			foreach (var panel in new CelebratePanel[] { Root<CelebratePhaseOnePanel>(), Root<CelebratePhaseFourPanel>() }.Where(p => p != null))
			{
				Set(panel, "covers", Enumerable.Range(0, 4).Select(i => AddChild<MeshRenderer>(panel, "Cover" + i).gameObject).ToArray());
				Set(panel, "coverImages", Enumerable.Range(1, 7).Select(i => "cover" + i).ToArray());
			}
		}
	}
}
