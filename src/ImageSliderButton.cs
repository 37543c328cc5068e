/*
 * Represents one carousel button: Awake parses its front sprite name into an image name and
 * variant, a press raises OnImageSliderButtonClicked for ImageSlider, and the lock state shows a
 * lock icon and greys the sprite.
 */
using UnityEngine;

public class ImageSliderButton : MonoBehaviour
{
	public delegate void OnImageSliderButtonClickedDelegate(ImageSliderButton imageSliderButton);
	public event OnImageSliderButtonClickedDelegate OnImageSliderButtonClicked;

	public UISprite frontSprite;

	public int indexInList;

	public UISprite lockImage;

	public Character character;

	/// <summary>
	/// Buttons start locked until ImageSlider calls SetIsLocked.
	/// </summary>
	private bool isLocked = true;
	private string _imageName;
	private int _variant;

	private const string SUFFIX = "Circle";

	public void Awake ()
	{
		AvatarHelper.ExtractCharacterNameAndPoseFromString (frontSprite.spriteName, out _imageName, out _variant);
	}

	public string ImageName
	{
		get { return _imageName; }
	}

	public int Variant
	{
		get { return _variant; }
		set
		{
			_variant = value;
			// Rebuilds the sprite from the parsed image name, so changing the variant swaps the
			// picture.
			frontSprite.spriteName = AvatarHelper.GetCharacterCircleSpriteName (_imageName, _variant);
			frontSprite.MakePixelPerfect();
		}
	}

	/// <summary>
	/// Fires on press down, not on release.
	/// </summary>
	public void OnPress (bool value)
	{
		if (value) {
			OnImageSliderButtonClicked (this);
		}
	}
	
	public bool IsLocked ()
	{
		return isLocked;
	}
	
	public void SetIsLocked (bool locked)
	{
		isLocked = locked;
		UpdateLock();
	}
	
	public void UpdateLock()
	{
		if (lockImage != null)
		{
			lockImage.gameObject.SetActive(isLocked);
		}
		frontSprite.color = isLocked ? Color.gray : Color.white;
	}
}
