/*
 * Switches the 3D book view on and off. Awake leaves both cameras disabled. Init enables the 2D
 * and 3D cameras, initialises the clicker, texture controller, page logic, animation controller
 * and optional day listener, then zooms in. Deinit disables the cameras, resets the zoom and
 * deinitialises the same parts.
 */
using UnityEngine;

public class Ui3dBookManager : MonoBehaviour 
{
	#region MONOBEHAVIOURS

	public Camera 						camera3d;
	public Camera						camera2d;

	public Ui3dClicker					clicker;
	public Ui3dBookPageLogic			pageLogic;
	public Ui3dBookTextureController	textureController;
	public Ui3dBookAnimationController	animationController;
	
	public UiDayListener dayListener;

	#endregion

	#region UNITY METHODS

	private void Awake()
	{
		Toggle2DCamera(false);

		camera3d.enabled = false;
	}

	#endregion

	#region PUBLIC METHODS

	public void Init()
	{
		Toggle2DCamera(true);
		
		camera3d.enabled = true;

		clicker.Init();
		textureController.Init();
		pageLogic.Init();
		animationController.Init();
		
		if(dayListener != null)
		{
			dayListener.Init();
		}
		
		camera3d.enabled = true;
		
		ToggleZoom(true);
	}

	public void Deinit()
	{
		Toggle2DCamera(false);
		ToggleZoom(false, true);

		camera3d.enabled = false;

		clicker.Deinit();
		pageLogic.Deinit();
		textureController.Deinit();
		animationController.Deinit();
		
		if(dayListener != null)
		{
			dayListener.DeInit();
		}
	}

	#endregion

	#region DEBUG METHODS

	public void Toggle2DCamera(bool toggle)
	{
		// Turns off NGUI's UICamera as well as the camera, so the 2D UI neither draws nor receives
		// touches.
		camera2d.gameObject.GetComponent<UICamera>().enabled = toggle;
		camera2d.enabled = toggle;
	}

	/// <summary>
	/// A reset takes precedence over zoomIn; nothing happens when the 3D camera has no CameraZoom
	/// component.
	/// </summary>
	private void ToggleZoom(bool zoomIn, bool reset = false)
	{
		CameraZoom czoom = camera3d.gameObject.GetComponent<CameraZoom>();
		if(czoom)
		{
			if(reset)
			{
				czoom.Reset();
			}
			else
			{
				if(zoomIn)
				{
					czoom.ZoomIn();
				}
				else
				{
					czoom.ZoomOut();
				}
			}
		}
	}
	#endregion
}
