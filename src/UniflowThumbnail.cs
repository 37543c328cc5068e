/*
 * Animates one clickable gallery thumbnail for its parent UniflowGallery. Init adds two
 * UIEffectTransformRelativeCoords: one drives Flip to left, centered or right poses, and the other
 * drives ZoomIn and ZoomOut toward a world pose. A click selects the thumbnail through the gallery
 * or, once it is selected, asks the gallery to zoom; a click on the selected thumbnail during a
 * flip is stored as a pending zoom and replayed from OnFlipEnd. The zoom effect's end callback
 * hands control back to the gallery's post-zoom setup.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class UniflowThumbnail : MonoBehaviour, IClickEventListener
{
	/* ##### NESTED TYPES BEGIN HERE ##### */

	public enum EThumbnailFlippingAnimation
	{
		Left,
		Centered,
		Right,
		/// <summary>
		/// Makes Flip use zero offsets instead of gallery values.
		/// </summary>
		Zoom
	}

	/* ##### NESTED TYPES END HERE ##### */

	/* ##### PRIVATE VARIABLES BEGIN HERE ##### */

	private int m_iThumbnailIndex;
	private UniflowGallery m_rParentGallery;

	/// <summary>
	/// Set by a click on the selected thumbnail while the flip plays; OnFlipEnd then starts the
	/// zoom.
	/// </summary>
	private bool m_bIsZoomPending;
	private bool m_bIsZoomed;
	private bool m_bIsSelected;

	private Material m_rNormalThumbnailMaterial;
	private Material m_rZoomedThumbnailMaterial;

	private UIEffectColor m_rUIEffectColorFade;
	private UIEffectTransformRelativeCoords m_rUIEffectZoom;
	private UIEffectTransformRelativeCoords m_rUIEffectFlipping;

	/* ##### PRIVATE VARIABLES END HERE ##### */

	/* ##### PUBLIC PROPERTIES BEGIN HERE ##### */

	public bool isZoomed
	{
		get { return m_bIsZoomed; }
		set
		{
			// The material swaps only when no zoom animates and this is not the gallery's selected
			// thumbnail; the flag is stored and any pending zoom cleared either way.
			if (!m_rUIEffectZoom.isPlaying &&
			    m_iThumbnailIndex != m_rParentGallery.selectedThumbnail)
			{
				if (value) GetComponent<Renderer>().material = m_rZoomedThumbnailMaterial;
				else GetComponent<Renderer>().material = m_rNormalThumbnailMaterial;
			}

			m_bIsZoomed = value;
			m_bIsZoomPending = false;
		}
	}

	public bool selected
	{
		get { return m_bIsSelected; }
		set
		{
			m_bIsSelected = value;

			// Deselecting drops a pending zoom.
			if (!value) m_bIsZoomPending = false;
		}
	}

	public int thumbnailIndex { get { return m_iThumbnailIndex; } set { m_iThumbnailIndex = value; } }

	/* ##### PUBLIC PROPERTIES END HERE ##### */

	/* ##### PUBLIC INTERFACE BEGIN HERE ##### */

	public void Init(UniflowGallery a_rUniflowGallery, int a_iThumbnailIndex, Material a_rZoomedThumbnailMaterial)
	{
		Debug.LogError("Initting");
		// Parent gallery settings.
		m_rParentGallery = a_rUniflowGallery;

		// Material settings.
		m_rNormalThumbnailMaterial = GetComponent<Renderer>().material;
		m_rZoomedThumbnailMaterial = a_rZoomedThumbnailMaterial;

		// UIEffectZoom settings.
		m_rUIEffectZoom = gameObject.AddComponent<UIEffectTransformRelativeCoords>();

		// UIEffectFlip settings.
		m_rUIEffectFlipping = gameObject.AddComponent<UIEffectTransformRelativeCoords>();
		// Both effects are created here, so Init must precede flips, clicks and zooms; the flip
		// effect is set up now, the zoom effect later in ZoomIn and ZoomOut.
		m_rUIEffectFlipping.Init();
		m_rUIEffectFlipping.easing = gkInterpolate.EaseType.EaseOutCirc;
		m_rUIEffectFlipping.duration = m_rParentGallery.flippingDuration;
		m_rUIEffectFlipping.effectEndedDelegate = OnFlipEnd;

		// Remaining variables' settings.
		m_iThumbnailIndex = a_iThumbnailIndex;
	}

	public void Flip(EThumbnailFlippingAnimation a_eFlippingAnimation, bool a_bForceEndOfAnimation)
	{
		Debug.LogError("Flipping");
		// The current flip is paused first; when zoomed, nothing else happens and it stays paused.
		m_rUIEffectFlipping.Pause();

		if (!m_bIsZoomed)
		{
			switch (a_eFlippingAnimation)
			{
				case EThumbnailFlippingAnimation.Left:
					m_rUIEffectFlipping.finalEulerAnglesOffset = m_rParentGallery.leftFlippingRotation;
					m_rUIEffectFlipping.finalScaleOffset = m_rParentGallery.leftFlippingScale * Vector3.one;
					m_rUIEffectFlipping.finalPositionOffset = m_rParentGallery.leftFlippingPosition;
					break;

				case EThumbnailFlippingAnimation.Right:
					m_rUIEffectFlipping.finalEulerAnglesOffset = m_rParentGallery.rightFlippingRotation;
					m_rUIEffectFlipping.finalScaleOffset = m_rParentGallery.rightFlippingScale * Vector3.one;
					m_rUIEffectFlipping.finalPositionOffset = m_rParentGallery.rightFlippingPosition;
					break;

				case EThumbnailFlippingAnimation.Centered:
					m_rUIEffectFlipping.finalEulerAnglesOffset = m_rParentGallery.centeredFlippingRotation;
					m_rUIEffectFlipping.finalScaleOffset = m_rParentGallery.centeredFlippingScale * Vector3.one;
					m_rUIEffectFlipping.finalPositionOffset = m_rParentGallery.centeredFlippingPosition;
					break;

				case EThumbnailFlippingAnimation.Zoom:
					m_rUIEffectFlipping.finalEulerAnglesOffset = Vector3.zero;
					m_rUIEffectFlipping.finalScaleOffset = Vector3.zero;
					m_rUIEffectFlipping.finalPositionOffset = Vector3.zero;
					break;
			}

			// Forcing the end jumps the effect time to the full duration instead of replaying.
			if (!a_bForceEndOfAnimation) m_rUIEffectFlipping.Restart();
			else m_rUIEffectFlipping.time = m_rParentGallery.flippingDuration;
		}
	}

	public void OnClickEvent()
	{
		Debug.LogError("On Clicking");
		// Unselected: select this index unless the gallery is scrolling or this thumbnail is
		// zoomed. Selected during a flip: defer to OnFlipEnd. Selected otherwise: zoom now, unless
		// a zoom is already animating, in which case the click is ignored.
		if (!m_bIsSelected)
		{
			if (m_rParentGallery.isScrolling == false && !m_bIsZoomed)
			{
				m_rParentGallery.selectedThumbnail = m_iThumbnailIndex;
			}
		}
		else if (m_rUIEffectFlipping.isPlaying)
		{
			m_bIsZoomPending = true;
		}
		else if (!m_rUIEffectZoom.isPlaying)
		{
			m_rParentGallery.SetupThumbnailZoom();
			m_bIsZoomPending = false;
		}
	}

	public void ZoomIn(Vector3 a_f3ZoomToWorldPosition, Quaternion a_oZoomToWorldRotation)
	{
		Debug.LogError("Zooming In");
		// The rotation delta comes from briefly setting the target world rotation, reading the
		// local Euler angles and restoring the old ones, leaving the transform unchanged; for
		// example, local Y 30 toward 90 gives a raw difference of 60 before
		// ShortestEulerAnglesRotation.
		Vector3 deltaPosition = m_rParentGallery.transform.InverseTransformPoint(a_f3ZoomToWorldPosition);
		Vector3 deltaRotation = transform.localEulerAngles;
		transform.rotation = a_oZoomToWorldRotation;
		Vector3 finalRotation = transform.localEulerAngles;
		transform.localEulerAngles = deltaRotation;
		deltaRotation = UniflowUtils.ShortestEulerAnglesRotation(finalRotation - deltaRotation);

		m_rUIEffectZoom.Init();
		m_rUIEffectZoom.duration = m_rParentGallery.zoomingDuration;
		m_rUIEffectZoom.easing = gkInterpolate.EaseType.EaseOutCirc;
		m_rUIEffectZoom.finalPositionOffset = deltaPosition - transform.localPosition;
		m_rUIEffectZoom.finalEulerAnglesOffset = deltaRotation;
		m_rUIEffectZoom.finalScaleOffset = Vector3.zero;

		GetComponent<Renderer>().material = m_rZoomedThumbnailMaterial;

		m_rUIEffectZoom.effectEndedDelegate = OnZoomEnd;
		m_rUIEffectZoom.Play();
	}

	public void ZoomOut(Vector3 a_f3ZoomFromWorldPosition, Quaternion a_oZoomFromWorldRotation)
	{
		Debug.LogError("Zooming Out");
		Vector3 deltaPosition = m_rParentGallery.transform.InverseTransformPoint(a_f3ZoomFromWorldPosition);
		Vector3 deltaRotation = transform.localEulerAngles;
		transform.rotation = a_oZoomFromWorldRotation;
		Vector3 finalRotation = transform.localEulerAngles;
		transform.localEulerAngles = deltaRotation;
		deltaRotation = UniflowUtils.ShortestEulerAnglesRotation(finalRotation - deltaRotation);

		m_rUIEffectZoom.Init();
		m_rUIEffectZoom.duration = m_rParentGallery.zoomingDuration;
		m_rUIEffectZoom.easing = gkInterpolate.EaseType.EaseOutCirc;
		// Unlike ZoomIn, the start pose is pinned to the current position and the effect starts at
		// its end time and plays backwards, so OnZoomEnd gets false.
		m_rUIEffectZoom.startPosition = transform.localPosition;
		m_rUIEffectZoom.finalPositionOffset = deltaPosition - transform.localPosition;
		m_rUIEffectZoom.finalEulerAnglesOffset = deltaRotation;
		m_rUIEffectZoom.finalScaleOffset = Vector3.zero;

		m_rUIEffectZoom.effectEndedDelegate = OnZoomEnd;
		m_rUIEffectZoom.time = m_rParentGallery.zoomingDuration;
		m_rUIEffectZoom.PlayBackwards();
	}

	public void OnHoverEvent(bool a_bIsHovered)
	{
	}

	public void OnZoomEnd(bool a_bEffectPlayedForward)
	{
		if (a_bEffectPlayedForward)
		{
			m_rParentGallery.PostZoomInSetup();
		}
		else
		{
			// Zoom-out finished: restore the normal material before handing back to the gallery.
			GetComponent<Renderer>().material = m_rNormalThumbnailMaterial;
			m_rParentGallery.PostZoomOutSetup();
		}
	}

	public void OnFlipEnd(bool a_bEffectPlayedForward)
	{
		// The pending flag is cleared on both paths; the zoom starts only if the thumbnail is
		// still selected.
		if (m_bIsSelected && m_bIsZoomPending)
		{
			m_bIsZoomPending = false;
			m_rParentGallery.SetupThumbnailZoom();
		}
		else
		{
			m_bIsZoomPending = false;
		}
	}

	public void Replace(Vector3 a_f3ReplacedPosition)
	{
		// The flip is paused before the thumbnail is placed at the given local position.
		m_rUIEffectFlipping.Pause();

		transform.localPosition = a_f3ReplacedPosition;
	}

	/* ##### PUBLIC INTERFACE END HERE ##### */
}
