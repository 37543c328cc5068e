using System;
using UnityEngine;

/// <summary>
/// Stores date of when character stages are unlocked to create multiple rewards for achievements
/// </summary>
public class StickerUnlocked
{
	public Character character;
	public int imageIndex;
	public int achievementID;
	public int achieveIndex;
	public string imageName;
	public string achieveName;
	public bool isDentistReward = false;

	public DateTime when;


	public void SetDentistParameters(int achievementID)
	{
		this.isDentistReward = true;
		this.achievementID = achievementID;
		this.achieveIndex = AchievementManager.Instance.GetIndexByID(this.achievementID);
	}
}
