/*
 * Pressable 3D sticker. OnPress plays a sound, raises OnButtonClick with index at once and tweens
 * the scale up by scaleFactor over 0.25 seconds. When that tween finishes it calls ScaleDown by
 * name, which plays a second sound and tweens back. Example: scale 1 with scaleFactor 1.2 grows to
 * 1.2.
 */
using UnityEngine;

[RequireComponent(typeof(TweenScale))]
[RequireComponent(typeof(BoxCollider))]
public class Ui3dButton : MonoBehaviour 
{
	#region DELEGATES & EVENTS

	public event System.Action<int> OnButtonClick;
		
	#endregion

	#region PRIVATE MEMBERS

	private string stickerGrowSFX = "Sticker Grow";
	private string stickerShrinkSFX = "Sticker Shrink";

	#endregion

	#region UNITY METHODS

	private void Awake()
	{
		tweenScale = gameObject.GetComponent<TweenScale>();

		startFromScale = transform.localScale;
		// Scales are captured once here, so later changes to scaleFactor or the base scale have no
		// effect.
		startToScale = transform.localScale * scaleFactor;

		tweenScale.enabled  = false;

		tweenScale.from = startFromScale;
		tweenScale.to = startToScale;
		
		tweenScale.eventReceiver = gameObject;
	}

	#endregion

	#region PUBLIC METHODS

	public void OnPress()
	{
		AudioController.Play(stickerGrowSFX);
		
		tweenScale.from = startFromScale;
		tweenScale.to = startToScale;
		tweenScale.callWhenFinished = "ScaleDown";
		tweenScale.duration = 0.25f;
		tweenScale.method = UITweener.Method.EaseIn;
		tweenScale.Reset();

		tweenScale.enabled = true; 

		if(OnButtonClick != null)
		{
			OnButtonClick(index);
		}
	}

	public void ScaleDown()
	{
		AudioController.Play(stickerShrinkSFX);
		
		tweenScale.from = startToScale;
		tweenScale.to = startFromScale;
		// Cleared so the shrink tween does not call ScaleDown again when it ends.
		tweenScale.callWhenFinished = string.Empty;
		tweenScale.duration = 0.25f;
		tweenScale.method = UITweener.Method.EaseIn;
		tweenScale.Reset();

		tweenScale.enabled = true; 
	}

	#endregion

	#region 

	public TweenScale tweenScale;

	public int index;

	public UITexture disTexture;
	public UISprite disAchieve;

	public float scaleFactor = 1.2f;

	private Vector3 startFromScale;
	private Vector3 startToScale;

	#endregion
}
