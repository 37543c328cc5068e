/*
 * Serializable snapshot of a transform's local position, Euler rotation and scale.
 */
using UnityEngine;

[System.Serializable]
public class TransformCache
{
	public Vector3 localPosition;

	public Vector3 localEulerAngles;

	public Vector3 localScale;
}
