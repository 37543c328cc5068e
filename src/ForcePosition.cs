/*
 * Resets the local position to forcedPosition every frame in LateUpdate, after movement made
 * during Update.
 */
using UnityEngine;

public class ForcePosition : MonoBehaviour
{
	public Vector3 forcedPosition;
	private Transform _transform;

	private void Awake()
	{
		_transform = base.transform;
	}

	private void LateUpdate()
	{
		_transform.localPosition = forcedPosition;
	}
}
