/*
 * Moves the camera between two marker transforms using NGUI position and rotation tweens. ZoomIn
 * and ZoomOut rewrite the tween endpoints on every call, because each call reverses the direction.
 * OnEnable stops the tweens and snaps back to the zoomed-out pose.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour
{
    public Transform zoomIn;
    public Transform zoomOut;

	public TweenPosition zoomTween;
	public TweenRotation zoomRotation;

    void Awake()
    {
		zoomTween.from = zoomOut.localPosition;
		zoomTween.to = zoomIn.localPosition;
		zoomRotation.from = zoomOut.localEulerAngles;
		zoomRotation.to = zoomIn.localEulerAngles;

		zoomTween.enabled = false;
		zoomRotation.enabled = false;
    }

	void OnEnable()
	{
		zoomTween.enabled = false;
		zoomRotation.enabled = false;
		Reset();
	}

	public void ZoomIn()
	{
		zoomTween.Reset();
		zoomRotation.Reset();
		zoomTween.from = zoomOut.localPosition;
		zoomTween.to = zoomIn.localPosition;
		zoomRotation.from = zoomOut.localEulerAngles;
		zoomRotation.to = zoomIn.localEulerAngles;
		zoomTween.enabled = true;
		zoomRotation.enabled = true;
	}

	public void ZoomOut()
	{
		zoomTween.Reset();
		zoomRotation.Reset();
		zoomTween.from = zoomIn.localPosition;
		zoomTween.to = zoomOut.localPosition;
		zoomRotation.from = zoomIn.localEulerAngles;
		zoomRotation.to = zoomOut.localEulerAngles;
		zoomTween.enabled = true;
		zoomRotation.enabled = true;
	}

	public void Reset()
	{
		// Sets the pose directly and leaves the tweens alone, so a running tween keeps moving the
		// camera afterwards.
		transform.localPosition = zoomOut.localPosition;
		transform.localEulerAngles = zoomOut.localEulerAngles;
	}
}
