/*
 * Counts today's morning and evening brushings and shows a half star with the once text for
 * exactly one session, otherwise a full star with the twice text.
 */
using UnityEngine;

public class CelebratePhaseTwoPanel : CelebratePanel
{
	public UISprite starSprite;
	public UILabel brushCount;
	
	public override void SetVisuals ()
	{	
		int entryCount = 0;
		if(Data.Runtime.currentBrusher.TodayProgress.morning)
		{
			entryCount += 1;
		}
		if(Data.Runtime.currentBrusher.TodayProgress.evening)
		{
			entryCount += 1;
		}
		
		// Zero sessions also take the full-star branch below.
		if(entryCount == 1)
		{
			starSprite.spriteName = "StarHalfLarge";
			brushCount.text = Localization.instance.Get("BrushedOnce");
		} else
		{
			starSprite.spriteName = "StarFullLarge";
			brushCount.text = Localization.instance.Get("BrushedTwice");
		}
	}
}
