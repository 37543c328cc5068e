/*
 * Each time the object is enabled, it waits a tenth of a second and then snaps the local rotation,
 * uniform scale and position to the configured values.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class Reposition : MonoBehaviour
{
	public Vector3 targetRotation;
	public float size;

	public Vector3 targetPos;

	Transform myTrans;
	bool isRepositioning = false;

	public float timer = 0;


	void OnEnable()
	{
		myTrans = transform;
		StartCoroutine(delayInit());
	}

	IEnumerator handleInterruption(){
		yield return new WaitForSeconds(.15f);
		if(myTrans.localScale == Vector3.zero) {
			StartCoroutine(delayInit());
		}
	}

	/// <summary>
	/// targetRotation is read as Euler angles in degrees, and size is applied on all three axes, so
	/// size 2 gives (2,2,2).
	/// </summary>
	IEnumerator delayInit(){
		yield return new WaitForSeconds(.1f);
		myTrans.localRotation = Quaternion.Euler(targetRotation);
		myTrans.localScale = Vector3.one * size;
		myTrans.localPosition = targetPos;
	}


}
