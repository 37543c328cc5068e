/*
 * Shows three variant choices for the selected image beside its button. SetImageName loads the
 * three variant sprites, a click on a collider selects that variant through SetVariant, which
 * marks it and forwards it to ImageSlider, and SetActive plays the child tweens to open or close.
 * SetSlider must run before SetActive(true) or SetVariant, since both call the slider.
 */
using UnityEngine;

public class ImageSliderFlyOut : MonoBehaviour
{
	public UIButton button1;
	public UIButton button2;
	public UIButton button3;
	
	public UISprite selectionSprite1;
	public UISprite selectionSprite2;
	public UISprite selectionSprite3;

	public GameObject collider1;
	public GameObject collider2;
	public GameObject collider3;

	private UIButton[] _buttons;
	private UISprite[] _selectionSprites;

	private bool _isActive;

    public ImageSlider _slider;

    [Range(0.5f, 1f)]
    public float imageScale = 0.6f;

    public void Awake()
    {

		_buttons = new UIButton[3];
		_buttons[0] = button1;
		_buttons[1] = button2;
		_buttons[2] = button3;

		_selectionSprites = new UISprite[3];
		_selectionSprites[0] = selectionSprite1;
		_selectionSprites[1] = selectionSprite2;
		_selectionSprites[2] = selectionSprite3;

		UIEventListener.Get(collider1).onClick += (GameObject go) =>
		{
			SetVariant (0);
		};
		
		UIEventListener.Get(collider2).onClick += (GameObject go) =>
		{
			SetVariant (1);
		};
		
		UIEventListener.Get(collider3).onClick += (GameObject go) =>
		{
			SetVariant (2);
		};
		
		UITweener[] tweens = GetComponentsInChildren<UITweener>();
		foreach (UITweener tween in tweens)
		{
			tween.Reset();
		}
		_isActive = false;
	}
	
	public void SetActive(bool active)
	{
		UITweener[] tweens = GetComponentsInChildren<UITweener>();
		foreach (UITweener tween in tweens)
		{
			// Requesting the current state again rewinds each tween so it replays.
			if(_isActive == active)
			{
				tween.Reset();
			}
			tween.Play(active);
		}
		_isActive = active;

		if (active) {
			// Opening makes the slider glide its selected button to the centre.
			_slider.MoveToActive ();
		}
	}
	
	public void SetImageName (string imageName)
	{
		// prefix all variants with _imageName
		int variant = 0;
		foreach (UIButton button in _buttons)
		{
			UISprite buttonSprite = button.GetComponent<UISprite>();
			buttonSprite.spriteName = AvatarHelper.GetCharacterCircleSpriteName(imageName, variant);
            buttonSprite.MakePixelPerfect();
            buttonSprite.transform.localScale *= imageScale;
			variant++;
		}
	}
	
	public void SetVariant (int variant)
	{
		int i = 0;
		foreach (UISprite variantMarker in _selectionSprites)
		{
			// Only the marker at the chosen index is shown; an index outside 0 to 2 hides all
			// three.
			variantMarker.alpha = (i == variant) ? 1 : 0;
			i++;
		}
		_slider.SetVariant (variant);
	}
	
	public bool IsActive
	{
		get { return _isActive; }
	}

	public void SetSlider(ImageSlider slider)
	{
		_slider = slider;
	}
	
	/// <summary>
	/// Adds local positions from newTransform up to the first ancestor sharing this object's
	/// parent, giving its position in this object's space, offset by Vector3.back (z -1).
	/// </summary>
	public void UpdateTransform(Transform newTransform)
	{
		//move my position to match position of newTransform
		Vector3 newPosition = newTransform.localPosition + Vector3.back;
		
		Transform transformToUse = newTransform;
		while (transformToUse.parent != transform.parent)
		{
			transformToUse = transformToUse.parent;
			newPosition += transformToUse.localPosition;
		}
		
		transform.localPosition = newPosition;
	}
}
