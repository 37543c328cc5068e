/*
 * Stores the mouse position and releases any cursor lock when the component starts.
 */
using UnityEngine;

public class CameraMover : MonoBehaviour 
{
	public Camera camMain;
	private Vector3 v3LastMousePos;
	private Vector3 v3Euler = new Vector3(0,0,0);

	private void Start()
	{
		v3LastMousePos = Input.mousePosition;
		Cursor.lockState = CursorLockMode.None;
	}

	private void Update()
	{
	}
}
