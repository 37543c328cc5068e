using UnityEngine;

public class UniflowZoomBackground : MonoBehaviour
{
	/* ##### PRIVATE VARIABLES BEGIN HERE ##### */

	private UIEffectColor m_rUIEffectColorFader;

	private float fNearPlaneEpsilon = 0.1f;

	/* ##### PRIVATE VARIABLES END HERE ##### */

	/* ##### MONOBEHAVIOUR METHODS BEGIN HERE ##### */

	void Awake()
	{
		// Get or add UIEffect.
		UIEffectColor rUIEffectColor = gameObject.GetComponent<UIEffectColor>();
		if (rUIEffectColor == null)
		{
			rUIEffectColor = gameObject.AddComponent<UIEffectColor>();
		}
		rUIEffectColor.Init();

		// Setup ColorEffect.
		rUIEffectColor.colorName = "_Color";
		rUIEffectColor.colorIn = Color.clear;
		rUIEffectColor.colorOut = Color.black;

		// Setup easing.
		rUIEffectColor.easing = gkInterpolate.EaseType.EaseOutCirc;

		// Setup callback
		rUIEffectColor.effectEndedDelegate = OnFadeEnd;

		// Cache the UniflowZoomBackground's UIEffectColor.
		m_rUIEffectColorFader = rUIEffectColor;

		// Get main camera
		Camera rMainCamera = Camera.main;

		// Position the background so that it will be rendered first
		// by the main camera, with the fixed scale needed
		// to cover the whole of its rendered frustrum for that distance.
		float fBackgroundDistance = rMainCamera.nearClipPlane + fNearPlaneEpsilon;
		Vector3 f3BackgroundTransform = transform.localScale;
		f3BackgroundTransform.x = UniflowUtils.CameraFrustumWidthAtDistance(fBackgroundDistance);
		f3BackgroundTransform.y = UniflowUtils.CameraFrustumHeightAtDistance(fBackgroundDistance);
		transform.localScale = f3BackgroundTransform;
		
		Quaternion quaNeutralRotation = transform.localRotation;
		transform.position = rMainCamera.transform.position +
			fBackgroundDistance * rMainCamera.transform.forward;
		transform.parent = rMainCamera.transform;
		transform.localRotation = quaNeutralRotation;

		// Deactivate the background so that it doesn't affect any
		// ongoing rendering.
		gameObject.active = false;
	}

	/* ##### MONOBEHAVIOUR METHODS END HERE ##### */

	/* ##### PUBLIC INTERFACE BEGIN HERE ##### */

	public void Init(UniflowGallery a_rUniflowGallery)
	{
		m_rUIEffectColorFader.duration = a_rUniflowGallery.zoomingDuration;
	}

	public void FadeIn()
	{
		gameObject.active = true;
		m_rUIEffectColorFader.Play();
	}

	public void FadeOut()
	{
		gameObject.active = true;
		m_rUIEffectColorFader.PlayBackwards();
	}

	/* ##### PUBLIC INTERFACE END HERE ##### */

	/* ##### PRIVATE INTERFACE BEGIN HERE ##### */

	private void OnFadeEnd(bool a_bEffectPlayedForward)
	{
		if (!a_bEffectPlayedForward)
		{
			gameObject.active = false;
		}
	}

	/* ##### PRIVATE INTERFACE END HERE ##### */
}
