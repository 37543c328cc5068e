/*
 * Copies local position, Euler rotation and scale between a Transform and a TransformCache, in
 * either direction.
 */
using UnityEngine;

public class TransformTools
{
	/// <summary>
	/// destination must already be non-null; its fields are overwritten in place.
	/// </summary>
	public static void Save(Transform transform, ref TransformCache destination)
	{
		destination.localPosition = transform.localPosition;
		destination.localEulerAngles = transform.localEulerAngles;
		destination.localScale = transform.localScale;
	}

	public static void Apply(Transform transform, TransformCache source)
	{
		transform.localPosition = source.localPosition;
		transform.localEulerAngles = source.localEulerAngles;
		transform.localScale = source.localScale;
	}
}
