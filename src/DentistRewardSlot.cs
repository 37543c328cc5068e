/*
 * One reward slot that shows either a brusher (portrait plus name) or an achievement (reward
 * sprite plus name), keeping the object it was last given so the rewards panel can read it back.
 * Each SetData overload toggles the name background and back sprite and lays out the label for its
 * kind.
 */
using UnityEngine;
using System.Security.Cryptography;

public class DentistRewardSlot : MonoBehaviour
{

	public Brusher Brusher
	{
		get{ return this.brusher; }
	}

	public Achievement Achievement
	{
		get{ return this.achievement; }
	}

	[SerializeField]
	UISprite mainGraphic;
	[SerializeField]
	UISprite backSprite;
	[SerializeField]
	UILabel labelText;
	[SerializeField]
	UISprite brusherNameBackground;

	Brusher brusher;
	Achievement achievement;

	public void PopVisuals ()
	{
		// Both sprites get the same punch of 0.25 per axis over 1.25 seconds.
		iTween.PunchScale (this.mainGraphic.gameObject, new Vector3 (0.25f, 0.25f, 0.25f), 1.25f);
		iTween.PunchScale (this.backSprite.gameObject, new Vector3 (0.25f, 0.25f, 0.25f), 1.25f);
	}

	public void SetData (Brusher brusher)
	{
		this.brusher = brusher;

		brusherNameBackground.enabled = true;
		backSprite.enabled = true;

		mainGraphic.spriteName = GetSpriteNameFromPose (brusher);
		// A maxLineCount of 0 lifts the line limit, and ShrinkContent shrinks the text to fit; the
		// name goes through Utilities.DecryptData before display.
		labelText.maxLineCount = 0;
		labelText.overflowMethod = UILabel.Overflow.ShrinkContent;
		labelText.text = Utilities.DecryptData (brusher.name);
	}

	public void SetData (Achievement achievement, bool forCalendar = false)
	{
		this.achievement = achievement;

		brusherNameBackground.enabled = false;
		backSprite.enabled = false;
		mainGraphic.atlas = ImageManager.says.rewardsAtlas;
		mainGraphic.spriteName = achievement.spriteName;

		// Calendar slots use a 250x250 sprite with the label at y -170, scale 0.71; other slots
		// use 150x150, y -113, scale 0.47.
		if (forCalendar) {
			mainGraphic.height = 250;
			mainGraphic.width = 250;
		} else {
			mainGraphic.height = 150;
			mainGraphic.width = 150;
		}

		labelText.text = achievement.name;
		labelText.maxLineCount = 2;
		labelText.width = 870;
		labelText.height = 85;

		if (forCalendar) {
			labelText.transform.localPosition = new Vector3 (0f, -170f, 0f);
			labelText.transform.localScale = new Vector3 (0.71f, 0.71f, 0.71f);

		} else {

			labelText.transform.localPosition = new Vector3 (0f, -113f, 0f);
			labelText.transform.localScale = new Vector3 (0.47f, 0.47f, 0.47f);
		}

	}

	/// <summary>
	/// Sets mainGraphic.atlas by avatar name as a side effect, then appends a pose suffix: avatar
	/// "Rey" with pose 1 picks the Star Wars atlas and returns "ReyBCircle". A pose outside 0–2
	/// returns the bare avatar name.
	/// </summary>
	string GetSpriteNameFromPose (Brusher brusher)
	{
		string spriteName = brusher.avatar;
		switch (spriteName) {
		case "Vader":
		case "Yoda":
		case "StormTrooper":
		case "Rey":
		case "BB8":
		case "StormTrooperNew":
		case "KyloRen":
			mainGraphic.atlas = ImageManager.says.starWarsAtlas;
			break;
		case "Dory":
		case "Nemo":
			mainGraphic.atlas = ImageManager.says.doryAtlas;
			break;
		case "Incredibles":
			mainGraphic.atlas = ImageManager.says.incredbilesAtlas;
			break;
		default:
			mainGraphic.atlas = ImageManager.says.characterAtlas;
			break;
		}

		switch (brusher.avatarPose) {
		case 0:
			spriteName = spriteName + "ACircle";
			break;
		case 1:
			spriteName = spriteName + "BCircle";
			break;
		case 2:
			spriteName = spriteName + "CCircle";
			break;
		}

		return spriteName;
	}
}
