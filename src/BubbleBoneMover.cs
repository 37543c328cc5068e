/*
 * Moves brushDummy through bubbleBones in order. MoveToBone eases the dummy toward the current
 * bone over about timeBetweenBones seconds, then BrushOnBone pushes that bone along z for about
 * timeOnBone seconds and advances curBone. The chain stops after the last bone.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
/// <summary>
/// Bubble bone mover.
/// </summary>
public class BubbleBoneMover : MonoBehaviour 
{
	public Transform[] bubbleBones;
	public Transform brushDummy;
	public Vector3 startBrushPosition;
	public float timeOnBone;
	public float timeBetweenBones;
	public float curTime;
	public int curBone;
	public bool isMoving = true;

	private TweenPosition brushMover;

	void Start()
	{
		curBone = 0;
		curTime = timeBetweenBones;

		isMoving = true;
		startBrushPosition = brushDummy.position;

		StartCoroutine(MoveToBone());
	}

	IEnumerator MoveToBone()
	{
		float rate = 1.0f/timeBetweenBones;
		float t = 0.0f;
		while (t < 1.0f) {
			t += Time.deltaTime * rate;
			// Lerping from the current position covers fraction t of the remaining distance each
			// frame, and the dummy arrives once t reaches 1.
			brushDummy.position = Vector3.Lerp(brushDummy.position, bubbleBones[curBone].position, t);
			yield return null;
		}

		StartCoroutine(BrushOnBone());
		yield return null;
	}

	IEnumerator BrushOnBone()
	{
		float rate = 1.0f/timeOnBone;
		float t = 0.0f;
		while (t < 1.0f) {
			t += Time.deltaTime * rate;
			// Each frame's target is 0.05 beyond the bone's current z, so the bone moves 0.05
			// times t per frame.
			bubbleBones[curBone].position = Vector3.Lerp(bubbleBones[curBone].position, new Vector3(bubbleBones[curBone].position.x,bubbleBones[curBone].position.y,bubbleBones[curBone].position.z+0.05f), t);
			yield return null;
		}
		curBone++;
		if( curBone < bubbleBones.Length )
			StartCoroutine(MoveToBone());
		yield return null;
	}
}
