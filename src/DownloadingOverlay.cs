/*
 * Overlay that spins the downloading icon while shown and hides itself once that icon is no longer
 * active in the hierarchy. It also has a separate alert that plays its tweens when shown.
 */
using System.Collections;
using UnityEngine;

public class DownloadingOverlay : GuiPanel {
	public GuiButton downloading;

	[SerializeField]
	GameObject alert;
	[SerializeField]
	UITweener[] alertTweens;
	[SerializeField]
	float rotationSpeed;

	bool isSpinning;
	IEnumerator IconRotationEnumerator;

	#region implemented abstract members of GuiPanel
	protected override void OnShown ()
	{
		base.OnShown ();
		// Showing again stops the running spin and starts a fresh enumerator, so only one spin
		// runs.
		if (IconRotationEnumerator == null) {
			IconRotationEnumerator = RotateIcon ();
		} else {
			StopCoroutine (IconRotationEnumerator);
			IconRotationEnumerator = RotateIcon ();
		}
		StartCoroutine (IconRotationEnumerator);
	}
	protected override void OnHidden ()
	{
		StopAllCoroutines ();
		isSpinning = false;
		base.OnHidden ();
	}
	#endregion

	public void ShowAlert ()
	{
		alert.SetActive (true);
		for (int i = 0; i < alertTweens.Length; i++) {
			alertTweens [i].enabled = true;
			alertTweens [i].Play ();
		}
	}

	public void HideAlert ()
	{
		alert.SetActive (false);
	}

	IEnumerator RotateIcon ()
	{
		isSpinning = true;
		// Turns rotationSpeed degrees about z once per frame, so the spin rate follows the frame
		// rate.
		while (downloading.gameObject.activeInHierarchy) {
			downloading.transform.Rotate (new Vector3 (0f, 0f, rotationSpeed));
			yield return null;
		}
		GuiManager.HidePanel (this);
		yield return null;
	}
}
