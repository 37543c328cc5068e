/*
 * Shows the latest achievement's sprite at its pixel size; LatestAchievement must return an
 * achievement, and the description label is not filled here.
 */
using UnityEngine;

public class CelebratePhaseThreePanel : CelebratePanel
{
	public UISprite achievementSprite;
	public UILabel achievementDescription;

	public override void SetVisuals ()
	{
		achievementSprite.spriteName = Singleton<AchievementManager>.Instance.LatestAchievement().spriteName;
		achievementSprite.MakePixelPerfect();
		Debug.LogWarning("Don't forget we need to localize the achievement description.");
	}
}
