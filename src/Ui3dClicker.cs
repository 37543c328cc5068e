/*
 * Turns taps on a textured 3D surface into presses on objects seen by a render-texture camera.
 * OnTap only stores the position and a flag, and the coroutine started by Init handles it on the
 * next frame by raycasting from MainUserCamera. It then casts a second ray from
 * RenderTextureCamera through the hit's texture coordinate and presses the Ui3dButton or
 * CalendarDayPanel that ray hits. Deinit stops the polling.
 */
using UnityEngine;
using System.Collections;

public class Ui3dClicker : MonoBehaviour 
{	
	#region MONOBEHAVIORS

	public Camera MainUserCamera;
	public Camera RenderTextureCamera;

	#endregion

	#region PROPERTIES

	public bool HasInput
	{
		get { return _hasInput; }
		set { _hasInput = value;} 
	}

	#endregion

	#region UNITY METHODS

	public void Init()
	{
		_ray = new Ray();
		_hit = new RaycastHit();
		_userInput = Vector3.zero;

		StartCoroutine(BeginInputCheck());
	}

	public void Deinit()
	{
		StopAllCoroutines();
	}

	#endregion

	#region PRIVATE METHODS

	private void OnTap(TapGesture gesture)
	{
		HasInput = true;
		// A tap arriving before the coroutine runs overwrites the stored position, so at most one
		// tap is handled per frame.
		_userInput = gesture.Position;
	}

	private IEnumerator BeginInputCheck()
	{
		while(true)
		{
			if(HasInput)
			{
				_ray = MainUserCamera.ScreenPointToRay(_userInput);
				DrawDebugRay(_ray, Color.green);

				// RaycastHit.textureCoord is filled in only for MeshCollider hits; other colliders
				// aim the second ray at the viewport corner.
				if(Physics.Raycast(_ray, out _hit))	
				{
					DebugMessage("Hit " + _hit.collider.gameObject.name + " @ texCoord: " + _hit.textureCoord);
					//Project a ray to the the textured cube. This allow us to hit button colliders. 
					
					_ray = RenderTextureCamera.ViewportPointToRay(_hit.textureCoord);
					_hit = new RaycastHit();
					
					DrawDebugRay(_ray, Color.red);

					if(Physics.Raycast(_ray, out _hit))
					{
						DebugMessage("Hit " + _hit.collider.gameObject.name);

						// A Ui3dButton takes precedence over a CalendarDayPanel on the same
						// object.
						if(_hit.collider.gameObject.GetComponent<Ui3dButton>() != null)
						{
							_hit.collider.gameObject.GetComponent<Ui3dButton>().OnPress();
						}
						else if(_hit.collider.gameObject.GetComponent<CalendarDayPanel>() != null)
						{
							_hit.collider.gameObject.GetComponent<CalendarDayPanel>().ShowAchievement();
						}     
					}
				}

				// Cleared whether or not anything was hit.
				HasInput = false;
			}
			yield return null;
		}
	}

	private void DebugMessage(string message)
	{
		if(EnableDebug)
		{
			Debug.Log(message);
		}
	}

	private void DrawDebugRay(Ray ray, Color color)
	{
		if(EnableDebug)
		{
			Debug.DrawRay(ray.origin, ray.direction * DebugRayLength, color, DebugRayLife);
		}
	}

	#endregion

	#region DEBUG

	public bool EnableDebug;

	private Ray		_ray;
	private RaycastHit _hit;

	private Vector3 _userInput;
	
	private bool _hasInput;
	
	public float DebugRayLength = 10; 
	public float DebugRayLife   = 5;

	#endregion
}
