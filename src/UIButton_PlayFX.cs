/*
 * Plays every FX in fxToPlay through the FXManager singleton when the NGUI click or press event
 * chosen by trigger arrives. The effects are parented to parentObject, or to this transform when
 * it is unset.
 */
using UnityEngine;

/// <summary>
/// Very simple script that can be added to UI buttons to play spawn objects on click, hover, or press.
/// </summary>

public class UIButton_PlayFX : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
	}

	/// <summary>
	/// Type of action to listen for.
	/// </summary>

	public Trigger trigger = Trigger.OnClick;

	/// <summary>
	/// FX or FX Array
	/// </summary>

	public FX[] fxToPlay;

	/// <summary>
	/// The parent object to be parent of the spown object. basically we can use transform.parent or transform, which are
	/// the owner of this file
	/// </summary>

	public Transform parentObject;

	/// <summary>
	/// bool flag for checking we have different locations
	/// </summary>
	
	public bool useDifferentLocation;

	/// <summary>
	/// the world position translation of the transform we wanna use as a filter to show this fx
	/// </summary>

	public Transform locationObject;

	void OnPress (bool isPressed)
	{
		if (enabled)
		{
			// && binds tighter than ||, so this reads as "press with OnPress" or "release with
			// OnRelease".
			if (isPressed && trigger == Trigger.OnPress || !isPressed && trigger == Trigger.OnRelease)
				PlayFx();
		}
	}

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick)
			PlayFx();
	}


	void PlayFx()
	{

		Vector3 location;
		// Without a locationObject, the button's own position is used.
		if (locationObject == null)
		{
			location = transform.position;
		}
		else
		{
			location = locationObject.position;
		}

		Transform parent;
		if (parentObject == null)
		{
			parent = transform;
		}
		else
		{
			parent = parentObject;
		}

			// The computed location is passed only when useDifferentLocation is set; otherwise
			// StartFX receives just the parent.
			for (int i = 0; i < fxToPlay.Length; i++)
			{				
				if (useDifferentLocation)
					Singleton<FXManager>.Instance.StartFX(fxToPlay[i], parent, location);
				else
					Singleton<FXManager>.Instance.StartFX(fxToPlay[i], parent);
				
			}
     
	}
}
