/*
 * Swaps which of two render textures the page camera draws into, and which one each page material
 * shows, as pages turn. It listens to the animation controller's begin and complete events, and
 * each event flips the camera target. When the direction differs from the last one, it also
 * reassigns both materials' textures.
 */
using UnityEngine;

public class Ui3dBookTextureController : MonoBehaviour
{
	#region MONOBEHAVIOURS

	public Camera 		RenderTextureCamera;
	public RenderTexture RenderTexturePageA;
	public RenderTexture RenderTexturePageB;
	public Material 	MaterialPageA;
	public Material 	MaterialPageB;

	#endregion

	#region PRIVATE MEMBERS

	private int lastDirection;
	private int curDirection;

	#endregion

	#region PUBLIC METHODS

	public void Init()
	{
		ResetPagesToStart();
		RegisterEvents();
	}

	public void Deinit()
	{
		UnregisterEvents();
	}

	#endregion

	#region PRIVTAE METHODS	

	private void ResetPagesToStart()
	{
		// Start state: the camera renders into A, MaterialPageA shows A, MaterialPageB shows B,
		// and the direction is forward.
		lastDirection = 1;
		curDirection = 1;
		
		RenderTextureCamera.targetTexture = RenderTexturePageA;
		MaterialPageA.mainTexture = RenderTexturePageA;
		MaterialPageB.mainTexture = RenderTexturePageB;
	}

	#region EVENT HANDLERS

	private void HandleOnBeginPageTurn(int direction)
	{
		curDirection = direction;
		ToggleCameraRenderTexture(direction);
	}

	private void HandleOnPageTurnComplete(Ui3dBookAnimationController.PageState pageState)
	{
		ToggleCameraRenderTexture(curDirection);
	}

	#endregion

	private void ToggleCameraRenderTexture(int direction)
	{
		// Trace: from the start state a forward turn flips the target to B and its completion
		// flips it back to A. A backward turn then flips it to B and, because the direction
		// changed, sets MaterialPageA to B and MaterialPageB to A.
		if(direction == lastDirection)
		{
			ToggleCameraTarget();
		}
		else
		{
			ToggleCameraTarget();
			TogglePageTexture(direction);
			
			lastDirection = direction;
		}
	}

	private void ToggleCameraTarget()
	{
		RenderTextureCamera.targetTexture = 
			RenderTextureCamera.targetTexture == RenderTexturePageA ? 
				RenderTexturePageB : RenderTexturePageA;
	}

	private void TogglePageTexture(int direction)
	{
		// Directions other than 1 and -1 leave the materials alone, though lastDirection still
		// takes the new value.
		switch(direction)
		{
			case 1:
				MaterialPageA.mainTexture = RenderTextureCamera.targetTexture == RenderTexturePageA ? 
					RenderTexturePageB : RenderTexturePageA;
				MaterialPageB.mainTexture = RenderTextureCamera.targetTexture;
				break;

			case -1:
				MaterialPageB.mainTexture = RenderTextureCamera.targetTexture == RenderTexturePageA ? 
					RenderTexturePageB : RenderTexturePageA;
				MaterialPageA.mainTexture = RenderTextureCamera.targetTexture;
				break;

			default: break;
		}
	}

	#region REGISTERS & UNREGISTERS

	private void RegisterEvents()
	{
		Ui3dBookAnimationController.OnBeginPageTurn += 
			new System.Action<int>(HandleOnBeginPageTurn);

		Ui3dBookAnimationController.OnPageTurnComplete += 
			new System.Action<Ui3dBookAnimationController.PageState>(HandleOnPageTurnComplete);
	}

	private void UnregisterEvents()
	{
		Ui3dBookAnimationController.OnBeginPageTurn -= 
			new System.Action<int>(HandleOnBeginPageTurn);

		Ui3dBookAnimationController.OnPageTurnComplete -= 
			new System.Action<Ui3dBookAnimationController.PageState>(HandleOnPageTurnComplete);
		}

	#endregion
	#endregion	
}
