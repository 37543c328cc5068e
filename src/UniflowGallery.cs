/*
 * Builds a horizontal strip of thumbnail objects, one per entry in books, under this object's
 * transform, and lets the user drag or swipe along the strip to change which thumbnail sits at the
 * center. Each LateUpdate reads touch or mouse input, casts rays onto a plane through the gallery
 * to turn screen motion into movement along the gallery's right axis, shifts the gallery's local
 * position, and then derives the selected index from that position, flipping the thumbnails it
 * passed to the left or right. When input stops, a recentering effect added in Awake tweens the
 * position to the scrolling offset of the chosen index. A click can zoom the selected thumbnail
 * toward the camera: SetupThumbnailZoom starts the switch, and PostZoomInSetup or PostZoomOutSetup
 * finishes it and re-enables scrolling. Optional delegates let user code veto zooming and
 * recentering and observe each transition. Scrolling offsets are zero or negative, and index i
 * sits at offset -i * spacing * scaled right magnitude.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Most members index m_rThumbnails or use the cached transform, and both are set in Awake, so
/// Awake must run before them.
/// </summary>
public class UniflowGallery : MonoBehaviour 
{
	
	//^ USER CALLBACKS
	
	public delegate void 		OnSelectedThumbnailUpdate(		UniflowGallery a_rGallery, 
															      UniflowThumbnail a_rThumbnailPrevious,
															      UniflowThumbnail a_rThumbnailSelected				);
	
	
	/// <summary>
	/// ShouldZoom calls every subscribed handler separately and ANDs their results, so one false
	/// return cancels the zoom.
	/// </summary>
	public delegate bool 		OnThumbnailClickEvent(			UniflowGallery a_rGallery, 
															      UniflowThumbnail a_rThumbnailClicked					);
	
	/// <summary>
	/// Raised by SetupThumbnailZoom when a zoom-in begins; the matching end event is raised by
	/// PostZoomInSetup.
	/// </summary>
	public delegate void 		OnThumbnailZoomInEffectStart(	UniflowGallery a_rGallery, 
															      UniflowThumbnail a_rThumbnailZoomedIn					);
	
	public delegate void 		OnThumbnailZoomInEffectEnd(		UniflowGallery a_rGallery, 
															      UniflowThumbnail a_rThumbnailZoomedIn					);
	
	/// <summary>
	/// Raised by SetupThumbnailZoom when a zoom-out begins; the matching end event is raised by
	/// PostZoomOutSetup.
	/// </summary>
	public delegate void 		OnThumbnailZoomOutEffectStart(	UniflowGallery a_rGallery, 
															      UniflowThumbnail a_rThumbnailZoomedOut				);
	
	public delegate void 		OnThumbnailZoomOutEffectEnd(	UniflowGallery a_rGallery, 
															      UniflowThumbnail a_rThumbnailZoomedOut				);
	
	/// <summary>
	/// ShouldRecenter calls every handler and ANDs the results, so one false return skips the tween
	/// to the target thumbnail.
	/// </summary>
	public delegate bool 		OnRecenteringEvent(				UniflowGallery a_rGallery, 
															      UniflowThumbnail a_rThumbnailFrom,
															      UniflowThumbnail a_rThumbnailTo						);
	
	/// <summary>
	/// Receives the thumbnail selected when the tween starts and the target thumbnail, which can
	/// differ by more than one index after a swipe.
	/// </summary>
	public delegate void 		OnRecenteringEffectStart(		UniflowGallery a_rGallery, 
															      UniflowThumbnail a_rThumbnailFrom,
															      UniflowThumbnail a_rThumbnailTo						);
	
	/// <summary>
	/// Raised both when the tween finishes on its own and when StopRecentering interrupts it for a
	/// new drag or a zoom.
	/// </summary>
	public delegate void 		OnRecenteringEffectEnd(			UniflowGallery a_rGallery, 
															      UniflowThumbnail a_rThumbnailSelected					);
	
	
	//$ USER CALLBACKS
	
	
	//^ STARTING SETTINGS
	
	public enum EUniflowGalleryLayout
	{
		/// <summary>
		/// The layout only chooses the flipping poses written by the galleryLayout setter;
		/// scrolling always follows the transform's right axis.
		/// </summary>
		Horizontal,
		Vertical,
		DiagonalUpLeft,
		DiagonalUpRight,
		JukeboxLeft,
		JukeboxRight
	}

	/// <summary>
	/// Only the count is read in this class: Awake creates one thumbnail per entry, and
	/// selectedThumbnailAtStart clamps against it, so the list must exist before either runs.
	/// </summary>
	public List<GameObject> books;
	
	[HideInInspector] [SerializeField] private
	int							m_iSelectedThumbnailAtStart = 0;
	public 	  int				selectedThumbnailAtStart
	{
		get { return m_iSelectedThumbnailAtStart; }
		set
		{
			// With 5 books the value is clamped to 0..4, so 9 becomes 4 and -2 becomes 0; an empty
			// list keeps the upper bound at 0.
			int iMaxIndex = books.Count;
			if (iMaxIndex > 0)	iMaxIndex -= 1;
			
			m_iSelectedThumbnailAtStart = Mathf.Clamp(value, 0, iMaxIndex);
		} 
	}
	
	
	
	/// <summary>
	/// Used by ShouldZoom only when no click handler is set; once a handler exists, the handlers
	/// alone decide.
	/// </summary>
	public   bool				zoomThumbnailOnClick = true;
	
	
	/// <summary>
	/// Input counts only when its hit point on the input plane lies within this distance of the
	/// gallery axis; planeColliderSize exposes twice this value.
	/// </summary>
	[HideInInspector] [SerializeField] private float m_fPlaneColliderHalfSize  = 1.5f; //default
	/// <summary>
	/// Multiplies each thumbnail's x scale, and it is also used to compare thumbnail shape against
	/// the camera aspect when zooming.
	/// </summary>
	[HideInInspector] [SerializeField] private float m_fThumbnailRatio		   = 1.0f; //default
	
	/// <summary>
	/// Distance in screen pixels between the first contact and the current point before a drag
	/// counts as scrolling.
	/// </summary>
	private 		  float 		m_fScrollingThreshold 					   = 7.0f; //NOT TO BE CHANGED
	/// <summary>
	/// Input speed, in pixels per second, at or above which a frame marks a swipe as pending.
	/// </summary>
	private 		  float 		m_fMinDistanceToSwipe 					   = 175.0f; //NOT TO BE CHANGED
	/// <summary>
	/// Speeds between this value and the swipe threshold cancel a pending swipe; slower frames
	/// leave it unchanged, so easing off just before release still swipes.
	/// </summary>
	private 		  float 		m_fSwipeLowPassFilter 					   = 10.0f; //NOT TO BE CHANGED
	
	/// <summary>
	/// Local x distance between neighboring thumbnails; scrolling offsets multiply it by
	/// m_fCachedScaledRightMagnitude.
	/// </summary>
	[HideInInspector] [SerializeField] private float m_fThumbnailSpacing  	   = 0.35f; //default
	/// <summary>
	/// Default tween length, and the upper bound for swipe tweens in zoom mode.
	/// </summary>
	private			  float 		m_fRecenteringDuration 					   = 0.25f; //NOT TO BE CHANGED
	private			  float 		m_fFlippingDuration 					   = 0.45f; //NOT TO BE CHANGED
	private			  float 		m_fZoomingDuration 						   = 0.30f; //NOT TO BE CHANGED
	
	/// <summary>
	/// Cleared during zoom transitions so that neither dragging nor the selectedThumbnail setter
	/// moves the gallery.
	/// </summary>
	private		  bool				m_bCanScroll 							   = true;
	[HideInInspector] [SerializeField] private EUniflowGalleryLayout m_eGalleryLayout = EUniflowGalleryLayout.Horizontal; //default
	
	/// <summary>
	/// Scales swipe velocity times recentering duration into the distance a swipe carries the
	/// gallery outside zoom mode.
	/// </summary>
	private			  float 		m_fSwipeScrollingFactor					   = 0.2f; //NOT TO BE CHANGED
	
	/// <summary>
	/// Recomputed every frame by UpdateGallery from the actual position, so it follows tweens and
	/// drags.
	/// </summary>
	[HideInInspector] [SerializeField] private int m_iSelectedThumbnailIndex = 0; //default
	
	/// <summary>
	/// Pose for thumbnails flipped to the left side, written by the galleryLayout setter.
	/// </summary>
	[HideInInspector] public  Vector3 leftFlippingPosition;
	[HideInInspector] public  Vector3 leftFlippingRotation;
	[HideInInspector] public  float   leftFlippingScale;
	
	[HideInInspector] public  Vector3 centeredFlippingPosition;
	[HideInInspector] public  Vector3 centeredFlippingRotation;
	[HideInInspector] public  float   centeredFlippingScale;
	
	[HideInInspector] public  Vector3 rightFlippingPosition;
	[HideInInspector] public  Vector3 rightFlippingRotation;
	[HideInInspector] public  float   rightFlippingScale;
	
	
	public EUniflowGalleryLayout 		galleryLayout
	{
		get { return m_eGalleryLayout; }
		set
		{
			// All nine values are reset first because each case writes only its nonzero
			// components, so values from the previous layout would otherwise leak through.
			leftFlippingPosition 	 = Vector3.zero;
			centeredFlippingPosition = Vector3.zero;
			rightFlippingPosition 	 = Vector3.zero;
							
			leftFlippingRotation 	 = Vector3.zero;
			centeredFlippingRotation = Vector3.zero;
			rightFlippingRotation 	 = Vector3.zero;
			
			leftFlippingScale 		 = 0.0f;
			centeredFlippingScale 	 = 0.0f;
			rightFlippingScale 		 = 0.0f;
			
			switch (value)
			{
			// Horizontal: left and right poses sit 0.75 to each side, turned 80 degrees about y,
			// and the centered pose comes 0.5 toward negative z.
			case EUniflowGalleryLayout.Horizontal:
				leftFlippingPosition.x = -0.75f;
				leftFlippingRotation.y = -80;

				centeredFlippingPosition.z = -0.5f;
				
				rightFlippingPosition.x = 0.75f;
				rightFlippingRotation.y = 80;
				break;
			
			case EUniflowGalleryLayout.Vertical:
				leftFlippingPosition.x = -0.75f;
				leftFlippingRotation.y = -80;
				leftFlippingRotation.z = -90;

				centeredFlippingPosition.z = -0.5f;
				centeredFlippingRotation.z = -90;
				
				rightFlippingPosition.x = 0.75f;
				rightFlippingRotation.y = 80;
				rightFlippingRotation.z = -90;
				break;
			
			case EUniflowGalleryLayout.DiagonalUpLeft:
				leftFlippingPosition.x = -0.75f;
				leftFlippingRotation.y = -80;

				centeredFlippingPosition.z = -0.5f;
				centeredFlippingRotation.z = -45;
				
				rightFlippingPosition.x = 0.75f;
				rightFlippingRotation.y = 80;
				break;
			
			case EUniflowGalleryLayout.DiagonalUpRight:
				leftFlippingPosition.x = -0.75f;
				leftFlippingRotation.y = -80;

				centeredFlippingPosition.z = -0.5f;
				centeredFlippingRotation.z = 45;
				
				rightFlippingPosition.x = 0.75f;
				rightFlippingRotation.y = 80;
				break;
			
			// Jukebox layouts turn every pose -90 degrees about y and push the centered one 1.5
			// along z, with the sign differing between left and right.
			case EUniflowGalleryLayout.JukeboxLeft:
				leftFlippingPosition.x = -0.75f;
				leftFlippingRotation.y = -90;
				leftFlippingRotation.z = -270;

				centeredFlippingPosition.z = 1.5f;
				centeredFlippingRotation.y = -90;
				
				rightFlippingPosition.x = 0.75f;
				rightFlippingRotation.y = -90;
				rightFlippingRotation.z = -270;
				break;
			
			case EUniflowGalleryLayout.JukeboxRight:
				leftFlippingPosition.x = -0.75f;
				leftFlippingRotation.y = -90;
				leftFlippingRotation.z = -270;

				centeredFlippingPosition.z = -1.5f;
				centeredFlippingRotation.y = -90;
				
				rightFlippingPosition.x = 0.75f;
				rightFlippingRotation.y = -90;
				rightFlippingRotation.z = -270;
				break;
			}
			
			// Stored after the poses, with no comparison to the old value, so assigning the
			// current layout again recomputes the poses.
			m_eGalleryLayout = value;
		}
	}
	//$ STARTING SETTINGS
	
	
	//^ USER CALLBACKS
	
	private OnSelectedThumbnailUpdate 	m_dOnSelectedThumbUpdateHandler;
	/// <summary>
	/// Each handler property replaces whatever was stored before; to keep several subscribers,
	/// combine the delegates before assigning.
	/// </summary>
	public  OnSelectedThumbnailUpdate 	onSelectedThumbnailUpdateHandler
	{
		get { return m_dOnSelectedThumbUpdateHandler; }
		set	{ m_dOnSelectedThumbUpdateHandler = value; }
	}
	
	
	private OnThumbnailClickEvent 		m_dOnThumbClickEventHandler;
	public  OnThumbnailClickEvent		onThumbnailClickEventHandler
	{
		get { return m_dOnThumbClickEventHandler; }
		set	{ m_dOnThumbClickEventHandler = value; }
	}
	
	private OnThumbnailZoomInEffectStart m_dOnThumbZoomInEffectStartHandler;
	public  OnThumbnailZoomInEffectStart onThumbnailZoomInEffectStartHandler
	{
		get { return m_dOnThumbZoomInEffectStartHandler; }
		set { m_dOnThumbZoomInEffectStartHandler = value; }
	}
	
	private OnThumbnailZoomInEffectEnd	m_dOnThumbZoomInEffectEndHandler;
	public  OnThumbnailZoomInEffectEnd	onThumbnailZoomInEffectEndHandler
	{
		get { return m_dOnThumbZoomInEffectEndHandler; }
		set { m_dOnThumbZoomInEffectEndHandler = value; }
	}
	
	private OnThumbnailZoomOutEffectStart m_dOnThumbZoomOutEffectStartHandler;
	public  OnThumbnailZoomOutEffectStart onThumbnailZoomOutEffectStartHandler
	{
		get { return m_dOnThumbZoomOutEffectStartHandler; }
		set { m_dOnThumbZoomOutEffectStartHandler = value; }
	}
	
	private OnThumbnailZoomOutEffectEnd	m_dOnThumbZoomOutEffectEndHandler;
	public  OnThumbnailZoomOutEffectEnd	onThumbnailZoomOutEffectEndHandler
	{
		get { return m_dOnThumbZoomOutEffectEndHandler; }
		set { m_dOnThumbZoomOutEffectEndHandler = value; }
	}
	
	private OnRecenteringEvent  		m_dOnRecenteringEventHandler;
	public  OnRecenteringEvent  		onRecenteringEventHandler
	{
		get { return m_dOnRecenteringEventHandler; }
		set	{ m_dOnRecenteringEventHandler = value; }
	}
	
	private OnRecenteringEffectStart 	m_dOnRecenteringEffectStartHandler;
	public  OnRecenteringEffectStart 	onRecenteringEffectStartHandler
	{
		get { return m_dOnRecenteringEffectStartHandler; }
		set	{ m_dOnRecenteringEffectStartHandler = value; }
	}
	
	private OnRecenteringEffectEnd    m_dOnRecenteringEffectEndHandler;
	public  OnRecenteringEffectEnd    onRecenteringEffectEndHandler
	{
		get { return m_dOnRecenteringEffectEndHandler; }
		set { m_dOnRecenteringEffectEndHandler = value; }
	}
	
	/// <summary>
	/// The setter does not jump: it clamps to 0..count-1 and starts a tween, so the getter keeps
	/// the old index until UpdateGallery sees the gallery pass the midpoint. Writes are ignored
	/// while m_bCanScroll is false.
	/// </summary>
	public  int				 						selectedThumbnail
	{
		get { return m_iSelectedThumbnailIndex; }
		set 
		{ 
			if (m_bCanScroll)
			{
				int iValidatedThumbnailIndex = Mathf.Clamp(value, 0, m_iThumbnailCount - 1);
				StartRecentering(iValidatedThumbnailIndex);
			}
		}
	}
	
	public  float											thumbnailRatio
	{
		get { return m_fThumbnailRatio; }
		set 
		{ 
			// The lower bound of float.Epsilon stops zero or negative input from collapsing
			// thumbnails to zero width.
			m_fThumbnailRatio = Mathf.Clamp(value, float.Epsilon, float.MaxValue); 
		}
	}
	
	public  float											thumbnailSpacing
	{
		get { return m_fThumbnailSpacing; }
		set 
		{ 
			// A positive spacing keeps the divisions in CurrentThumbnailFloatIndex and
			// ScrollingOffset2ThumbnailIndex away from zero, as long as the transform's x scale is
			// nonzero.
			m_fThumbnailSpacing = Mathf.Clamp(value, float.Epsilon, float.PositiveInfinity);
		}
	}
	
	public  float											planeColliderSize
	{
		get { return m_fPlaneColliderHalfSize * 2.0f; }
		// Stored as a half size: setting 3 keeps 1.5, and the getter returns 3 again.
		set { m_fPlaneColliderHalfSize = Mathf.Clamp(value * 0.5f, float.Epsilon, float.PositiveInfinity); }
	}
	
	public  bool				isZoomed 												{ get { return m_bZoomMode; } }
	/// <summary>
	/// True only on frames where the drag has passed the pixel threshold and its hit point lies
	/// within the band.
	/// </summary>
	public  bool				isScrolling 											{ get { return m_bIsUserScrolling; } }
	public  float				flippingDuration 										{ get { return m_fFlippingDuration; } }
	public  float				zoomingDuration 										{ get { return m_fZoomingDuration; } }
	
	//$ PROPERTIES
	
	
	private  List<UniflowThumbnail> m_rThumbnails;
	/// <summary>
	/// Set once in Awake; every clamp and loop uses it instead of m_rThumbnails.Count.
	/// </summary>
	private	 int					m_iThumbnailCount;
	
	private	 UIEffectTransformRelativeCoords 	m_rUIEffectRecentring;
	
	/// <summary>
	/// Local position at zero offset; the gallery sits at base + offset * localRight. Zoom-in moves
	/// it, and the saved copy restores it on zoom-out.
	/// </summary>
	private Vector3			m_f3BasePosition;
	/// <summary>
	/// Offset along localRight that drags accumulate into; it is resynced from the transform
	/// whenever a tween stops or ends.
	/// </summary>
	private float			m_fScrollingOffset;
	/// <summary>
	/// Set on every dragging frame so that the first frame without a drag starts a recentering
	/// tween.
	/// </summary>
	private	bool 			m_bIsRecenteringPending;
	private	bool			m_bZoomMode;
	private bool 			m_bIsUserScrolling;
	private	bool			m_bIsUserSwipePending;
	/// <summary>
	/// Latched once the pointer passes m_fScrollingThreshold, and cleared only when input ends.
	/// </summary>
	private bool			m_bUserScrolledEnough;
	private	bool			m_bUserInput;
	/// <summary>
	/// Rewritten on each frame until the latch sets, so it holds the selection at the moment the
	/// drag became a scroll.
	/// </summary>
	private int				m_iIndexScrollingStartedOn;
	/// <summary>
	/// Latest fast-frame velocity along the right axis, in world units per second.
	/// </summary>
	private float 			m_fSwipeMovement;
	/// <summary>
	/// Width of the prefab renderer's bounds; caps the spacing used to decide whether a released
	/// drag advances a thumbnail.
	/// </summary>
	private	float 			m_fMaxScrollingThresholdToNextThumbnail;
	private	Vector3 		m_f3FirstInputPosition;
	private	Vector3			m_f3PreviousInputPosition;
	
	/// <summary>
	/// Names passed to Resources.Load, so the assets must be in a Resources folder.
	/// </summary>
	public const string 	mc_oZoomMaterialPath 	= "mat_UniflowThumbnailAlwaysVisible";
	public const string 	mc_oThumbnailPrefabPath	 = "prefab_UniflowThumbnail";
	public const string 	mc_oBackgroundPrefabPath = "prefab_UniflowBackground";
	public const string	mc_oGizmoIconPath = "icon_Uniflow.png";
	
	/// <summary>
	/// Static, so it is loaded once and shared by every gallery instance.
	/// </summary>
	public static Material	ms_oZoomedThumbnailMaterial;
	
	private Transform		m_rCachedTransform;
	/// <summary>
	/// Vector3.Scale with Vector3.right keeps only the x scale, so this equals its absolute value;
	/// for example, a scale of (2, 1, 1) gives 2.
	/// </summary>
	private float			m_fCachedScaledRightMagnitude;
	
	/// <summary>
	/// Saved when zoom-in starts and restored on zoom-out, because zoom mode replaces spacing, base
	/// position and rotation.
	/// </summary>
	private float			m_fSavedThumbnailSpacing;
	private Vector3 		m_f3SavedLocalBasePosition;
	private Vector3			m_f3ZoomModeWorldPosition;
	private Quaternion		m_oSavedLocalRotation;
	private Quaternion		m_oZoomModeWorldRotation;
	
	private GameObject 		m_rGalleryBackground;
	private GameObject		m_rThumbnailPrefab;
	private GameObject		m_rGalleryBackgroundPrefab;
	

	/// <summary>
	/// The gallery's right axis expressed in parent space, so adding multiples of it to
	/// localPosition moves the gallery along its own right; without a parent, world right already
	/// is that space.
	/// </summary>
	private Vector3			localRight
	{
		get
		{
			if (m_rCachedTransform.parent != null)
			{
				return m_rCachedTransform.parent.InverseTransformDirection(m_rCachedTransform.right).normalized;	
			}
			
			return m_rCachedTransform.right;

		}
	}
	
	//^ MONO SECTION ---------------------------------------------------

	public void Awake()
	{
		// The null check on the static field loads the material only for the first gallery that
		// wakes.
		if (ms_oZoomedThumbnailMaterial == null)
		{
			ms_oZoomedThumbnailMaterial = Resources.Load(mc_oZoomMaterialPath, typeof(Material)) as Material;
		}
		
		m_rCachedTransform = this.transform;
		
		// The scene's local position becomes the zero-offset base; Start then shifts away from it
		// to the starting thumbnail.
		m_f3BasePosition = m_rCachedTransform.localPosition;
		
		m_fCachedScaledRightMagnitude = Vector3.Scale(m_rCachedTransform.localScale, Vector3.right).magnitude;
		
		// The effect component is added at run time, and its end callback resyncs
		// m_fScrollingOffset after every finished tween.
		m_rUIEffectRecentring = gameObject.AddComponent<UIEffectTransformRelativeCoords>();
		m_rUIEffectRecentring.Init();
		
		m_rUIEffectRecentring.effectEndedDelegate += EndOfRecenteringEffect;
		
		m_rThumbnailPrefab = Resources.Load(mc_oThumbnailPrefabPath, typeof(GameObject)) as GameObject;
		
		m_iThumbnailCount = books.Count;
		m_rThumbnails = new List<UniflowThumbnail>();
		
		// Thumbnails are created in index order, so list position equals thumbnail index, which
		// all lookups rely on.
		for (int i = 0; i < m_iThumbnailCount; ++i)
		{
			AddThumbnailToGallery(m_rThumbnailPrefab, i);
		}
		
		m_rGalleryBackgroundPrefab = Resources.Load(mc_oBackgroundPrefabPath, typeof(GameObject)) as GameObject;
		
		// The background is created at the world origin with the prefab's rotation, initialized
		// with this gallery, and hidden until needed.
		m_rGalleryBackground = Instantiate(m_rGalleryBackgroundPrefab, 
											Vector3.zero, 
											m_rGalleryBackgroundPrefab.transform.localRotation)as GameObject;
		
		var oBackgroundView = m_rGalleryBackground.GetComponent<UniflowZoomBackground>();
		oBackgroundView.Init(this);
		
		m_rGalleryBackground.active = false;
		
		m_fMaxScrollingThresholdToNextThumbnail = m_rThumbnailPrefab.GetComponent<Renderer>().bounds.size.x;

	}
	
	public virtual void Start()
	{
		// Seeding the previous input position keeps the first frame's delta from being measured
		// from zero.
		m_f3PreviousInputPosition = Input.mousePosition;
		
		m_iSelectedThumbnailIndex = m_iSelectedThumbnailAtStart;
		m_fScrollingOffset = ThumbnailIndex2ScrollingOffset(m_iSelectedThumbnailIndex);
		
		// With a starting index of 0 the first range is 0..-1 and the loop does nothing; the true
		// flag makes every thumbnail snap into its pose.
		UpdateUnselectedThumbnails(0, 
								   m_iSelectedThumbnailIndex - 1, 
								   UniflowThumbnail.EThumbnailFlippingAnimation.Left, 
								   true);
		
		UpdateUnselectedThumbnails(m_iSelectedThumbnailIndex + 1, 
								   m_iThumbnailCount - 1, 
								   UniflowThumbnail.EThumbnailFlippingAnimation.Right, 
								   true);
		
		UpdateSelectedThumb(m_iSelectedThumbnailIndex, true);

		// Applied last so the gallery starts already centered on the starting thumbnail.
		m_rCachedTransform.localPosition = CurrentGalleryLocalPosition();
	}
	
	private void LateUpdate()
	{

		// These stay zero on frames without input, so ManageInputScrolling receives no movement.
		Vector3 f3RawInputPosition 	= Vector3.zero;
		Vector3 f3RawInputMovement  = Vector3.zero;
		
		switch (Application.platform)
		{
		// On these platforms input stays zero every frame, and a warning is logged each frame.
		case RuntimePlatform.XBOX360:
		case RuntimePlatform.PS3:
		{
			Debug.LogWarning("/!\\ !!! Uniflow Gallery: consoles are not supported !!! /!\\");
		}
		break;
			

		case RuntimePlatform.IPhonePlayer:
		case RuntimePlatform.Android:
		{
			if (Input.touchCount > 0)
			{
				// Only the first touch is read. When contact begins, the previous and first
				// positions are set to it, so the first delta is zero.
				Touch rTouch = Input.touches[0];

				if (m_bUserInput == false)
				{
					m_f3PreviousInputPosition.x = rTouch.position.x;
					m_f3PreviousInputPosition.y = rTouch.position.y;
					m_f3PreviousInputPosition.z = 0.0f;

					m_f3FirstInputPosition = m_f3PreviousInputPosition;
				}
										
				m_bUserInput = true;
				
				f3RawInputPosition.x = rTouch.position.x;
				f3RawInputPosition.y = rTouch.position.y;
				
				f3RawInputMovement = f3RawInputPosition - m_f3PreviousInputPosition;

				m_f3PreviousInputPosition = f3RawInputPosition;
			}
			else
			{
				m_bUserInput = false;
			}
		}
		break;
			
		default:
		{
			// The previous position is updated even while the button is up, so pressing it never
			// produces a jump from an old position.
			if (Input.GetMouseButton(0))
			{				
				if (m_bUserInput == false)
				{
					m_f3FirstInputPosition = Input.mousePosition;
				}
								
				m_bUserInput = true;
				
				f3RawInputPosition = Input.mousePosition;
				f3RawInputMovement = f3RawInputPosition - m_f3PreviousInputPosition;
			}
			else
			{
				m_bUserInput = false;
			}
				
			m_f3PreviousInputPosition = Input.mousePosition;
		}
		break;
		}

		// The order matters: input becomes movement, movement moves the transform, and only then
		// does UpdateGallery derive the selection from the new position.
		float fScrollingMovement = ManageInputScrolling(f3RawInputPosition, 
														f3RawInputMovement, 
														m_bUserInput);
		
		ScrollGallery(fScrollingMovement);
		
		UpdateGallery();
	}

	
	public GameObject AddThumbnailToGallery(GameObject a_rThumbnailPrefab, 
											 int a_iIndex)
	{
		// A UniflowThumbnail component is added when the prefab lacks one, so any prefab can
		// serve.
		var rNewThumbnail = Instantiate(a_rThumbnailPrefab, 
								     	Vector3.zero, 
										Quaternion.identity) as GameObject;
		
		var rThumbnailComponent = rNewThumbnail.GetComponent<UniflowThumbnail>();
		
		if (rThumbnailComponent == null)
		{
			rThumbnailComponent = rNewThumbnail.AddComponent<UniflowThumbnail>();	
		}
			
		// so we don't have to call UpdateGallery here
		rNewThumbnail.transform.parent = m_rCachedTransform;
		// With a ratio of 1.5 and a prefab scale of (1, 1, 1), the thumbnail gets a scale of (1.5,
		// 1, 1).
		Vector3 f3Ratio = new Vector3(m_fThumbnailRatio, 1.0f, 1.0f);
		rNewThumbnail.transform.localScale = Vector3.Scale(f3Ratio, a_rThumbnailPrefab.transform.localScale);
		
		// Index times spacing along local x: index 3 with spacing 0.35 sits at (1.05, 0, 0).
		rNewThumbnail.transform.localPosition = ThumbnailLocalPositionFromIndex(a_iIndex);
		rNewThumbnail.transform.localRotation = a_rThumbnailPrefab.transform.rotation;
		rThumbnailComponent.Init(this, a_iIndex, ms_oZoomedThumbnailMaterial);
			
		// Appended at the end, so the index passed must equal the current list length for index
		// lookups to find this thumbnail.
		m_rThumbnails.Add(rThumbnailComponent);
		
		// New thumbnails follow the gallery's disabled or inactive state.
		if( ! enabled || ! gameObject.active)
		{
			rNewThumbnail.SetActiveRecursively(false);	
		}
		
		return rNewThumbnail;
	}
	
	
	// Update Child Objects
	
	private void UpdateUnselectedThumbnails(int a_iStartIndex, 
										    int a_iEndIndex, 
											UniflowThumbnail.EThumbnailFlippingAnimation a_eThumbnailAnimation,
											bool a_bForceEndOfAnimation)
	{
		// The range is inclusive and does nothing when start exceeds end.
		for (int i = a_iStartIndex; i <= a_iEndIndex; ++i)
		{
			var rThumb = m_rThumbnails[i];
			
			rThumb.Flip(a_eThumbnailAnimation, a_bForceEndOfAnimation);
			rThumb.selected = false;
		}
	}
	
	private void UpdateSelectedThumb(int a_iThumbIndex, bool a_bForceEndOfAnimation)
	{
		var rThumb = m_rThumbnails[a_iThumbIndex];
		
		rThumb.Flip(UniflowThumbnail.EThumbnailFlippingAnimation.Centered, a_bForceEndOfAnimation);
		rThumb.selected = true;
	}
	
	// INPUT
	// ------------------------------------------------------
	
	private float ManageInputScrolling(Vector3 a_f3RawInputPosition, Vector3 a_f3RawInputMovement, bool a_bUserInput)
	{
		// Returns the signed world displacement along the gallery's right axis for this frame, and
		// sets the swipe and scrolling flags as side effects.
		float fScrolling = 0.0f;
		
		m_bIsUserScrolling = false;
		
		if (a_bUserInput)
		{
			var rCurrentCamera = Camera.main;

			// The previous frame's screen point is rebuilt from the movement so that both rays use
			// the same camera.
			Vector3 f3PreviousFrameInputPosition = a_f3RawInputPosition - a_f3RawInputMovement;
			Ray rFollowRayPrev = rCurrentCamera.ScreenPointToRay(f3PreviousFrameInputPosition);
			Ray rFollowRay = rCurrentCamera.ScreenPointToRay(a_f3RawInputPosition);
			
			var  f3FromGalleryToCamera = m_rCachedTransform.position - rCurrentCamera.transform.position;

			// Crossing right with the gallery-to-camera vector twice gives the camera direction
			// with its right component removed, so the plane contains the gallery axis and faces
			// the camera.
			Vector3 f3GalleryUpAxis = Vector3.Cross(m_rCachedTransform.right, f3FromGalleryToCamera);
			Vector3 f3GalleryLookAxis = Vector3.Cross(m_rCachedTransform.right, f3GalleryUpAxis);
			
			var fPlane = new Plane(f3GalleryLookAxis.normalized, m_rCachedTransform.position);
			
			float f1FollowRayToPlaneIntersection;
			float f1FollowRayPrevToPlaneIntersection = 0;
			
			// Both rays must hit the plane, for example not parallel to it; otherwise this frame
			// produces no scrolling.
			bool bIntersections = ((fPlane.Raycast(rFollowRay, out f1FollowRayToPlaneIntersection)
								    == true)
								   && (fPlane.Raycast(rFollowRayPrev, out f1FollowRayPrevToPlaneIntersection) 
									   == true));

			if (bIntersections)
			{
				if (m_bUserScrolledEnough == false)
				{
					m_bUserScrolledEnough = Vector3.Distance(m_f3FirstInputPosition, a_f3RawInputPosition) >=  m_fScrollingThreshold;
					m_iIndexScrollingStartedOn = m_iSelectedThumbnailIndex;
				}

				var f3IntersectionPrev = rFollowRayPrev.origin + rFollowRayPrev.direction * f1FollowRayPrevToPlaneIntersection;
				var f3Intersection = rFollowRay.origin + rFollowRay.direction * f1FollowRayToPlaneIntersection;
				
				var f3FromUniFlowToFrameIntersection = f3Intersection - m_rCachedTransform.position;
			
				// The hit point is projected onto the axis line to measure how far from the strip
				// the pointer is.
				var f3AxisProjectionOnIntersection = m_rCachedTransform.position 
													 + Vector3.Project(f3FromUniFlowToFrameIntersection, 
																	   m_rCachedTransform.right);
				
				float f1DistanceToAxisProjection = Vector3.Distance(f3AxisProjectionOnIntersection, 
																    f3Intersection);
				
				// Input outside this band is ignored, although m_bUserInput stays true.
				if (f1DistanceToAxisProjection <= m_fPlaneColliderHalfSize)
				{
					var f3ScrollingDisplacement = f3Intersection - f3IntersectionPrev;
					
					// The dot product gives signed movement: positive to the gallery's right,
					// which raises the offset toward lower indices.
					fScrolling = Vector3.Dot(f3ScrollingDisplacement, m_rCachedTransform.right);
					
					m_bIsUserScrolling = m_bUserScrolledEnough;
					
					// Example: 5 pixels in 0.02 s gives 250 px/s and marks a swipe; 1 pixel gives
					// 50 and clears it; 0.1 pixel gives 5 and leaves it unchanged.
					float fInputSpeed = a_f3RawInputMovement.magnitude / Time.deltaTime;
					
					if (fInputSpeed >= m_fMinDistanceToSwipe)
					{
						m_bIsUserSwipePending = true;
						
						m_fSwipeMovement = fScrolling / Time.deltaTime;
					}
					else if (fInputSpeed >= m_fSwipeLowPassFilter)
					{
						m_bIsUserSwipePending = false;
					}
				}

			}
		}
		else
		{
			m_bUserScrolledEnough = false;
		}
						
		return fScrolling;
	}
	
	// SCROLLING
	// ------------------------------------------------------
	
	public void ScrollGallery(float a_fScrollingMovement)
	{
		if (m_bCanScroll)
		{
			
			// While dragging, any running tween is stopped so that it does not fight the pointer.
			if (m_bIsUserScrolling)
			{
				if (m_rUIEffectRecentring.isPlaying)
				{
					StopRecentering();
				}
				
				m_fScrollingOffset += a_fScrollingMovement;

				if (m_bZoomMode)
				{
					// In zoom mode the offset is kept between the last thumbnail and 0: 5
					// thumbnails with spacing 0.35 and scale 1 give the range -1.4..0. Outside
					// zoom mode only CurrentScrolling's upper clamp applies.
					m_fScrollingOffset = Mathf.Clamp(m_fScrollingOffset, 
													 ThumbnailIndex2ScrollingOffset(m_iThumbnailCount - 1),
													 0.0f);
				}

				Vector3 f3NewPosition = CurrentGalleryLocalPosition();
				Vector3 f3Diff = f3NewPosition - m_f3BasePosition;
				
				m_rCachedTransform.localPosition = f3NewPosition;
				
				m_rUIEffectRecentring.finalPositionOffset = f3Diff;
				
				m_bIsRecenteringPending = true;
			}
			else if (m_bIsRecenteringPending || m_bIsUserSwipePending)
			{
				int iNewSelectedThumbIndex = m_iSelectedThumbnailIndex;
				
				if (m_bIsUserSwipePending)
				{
					// A zoom-mode swipe moves at most one thumbnail. It keeps the current target
					// if the gallery is already heading toward it in the swipe direction, and
					// otherwise steps against the swipe sign, because a positive swipe raises the
					// offset toward lower indices.
					if (m_bZoomMode)
					{
						var f1UsedRecenteringDuration = m_fRecenteringDuration;
						
						var f1CurrentScrolling = CurrentScrolling();
						
						var f1ScrollingDelta = ThumbnailIndex2ScrollingOffset(iNewSelectedThumbIndex)
												 - f1CurrentScrolling;
						
						int iScrollingDeltaSign 	= (int)Mathf.Sign(f1ScrollingDelta);
						int iScrollingFlippingSign  = (int)Mathf.Sign(m_fSwipeMovement);
					
						if (f1ScrollingDelta == 0 
					        || iScrollingDeltaSign != iScrollingFlippingSign)
						{
							iNewSelectedThumbIndex -= iScrollingFlippingSign;
							iNewSelectedThumbIndex = Mathf.Clamp(iNewSelectedThumbIndex, 0, m_iThumbnailCount - 1);
						
							var f1NewScrollingDelta = ThumbnailIndex2ScrollingOffset(iNewSelectedThumbIndex) 
										              - f1CurrentScrolling;
						
							if (f1NewScrollingDelta != 0)
							{
								// The tween is shortened to match the swipe's speed: a delta of
								// -0.2 at -4 units/s gives 0.05 s, while the result never exceeds
								// 0.25 s.
								var f1PotentialRecenteringDuration = Mathf.Abs(f1NewScrollingDelta / m_fSwipeMovement);
						
								f1UsedRecenteringDuration = Mathf.Min(f1PotentialRecenteringDuration, 
																	  f1UsedRecenteringDuration);
							}
						}
						
						StartRecentering(iNewSelectedThumbIndex,
										 f1UsedRecenteringDuration,
										 gkInterpolate.EaseType.EaseOutSine);
						
					}
					else
					{
						// Outside zoom mode the swipe projects ahead: a velocity of -10 gives -10
						// * 0.25 * 0.2 = -0.5 added to the current offset, and the nearest index
						// there becomes the target.
						float f1ScrollingMovementDuringRecentering = m_fSwipeMovement * m_fRecenteringDuration * m_fSwipeScrollingFactor;
						
						var fNewScrollingOffset = CurrentScrolling() + f1ScrollingMovementDuringRecentering;
						
						iNewSelectedThumbIndex = ScrollingOffset2ThumbnailIndex(fNewScrollingOffset);
						
						StartRecentering(iNewSelectedThumbIndex);
					}
					
					m_bIsUserSwipePending = false;
					m_fSwipeMovement = 0.0f;
				}
				else
				{
					
					// UpdateGallery already keeps the selection within half a spacing, so
					// advancing needs the threshold to be lowered by the prefab-width cap.
					var f1Spacing = m_fCachedScaledRightMagnitude * m_fThumbnailSpacing;

					var fCurrentScrolling = CurrentScrolling();
					
					var f1ScrollingDelta = ThumbnailIndex2ScrollingOffset(m_iSelectedThumbnailIndex) 
											- fCurrentScrolling;
					
					var iScrollingDeltaSign = (int)Mathf.Sign(f1ScrollingDelta);
					
					var iIndexDelta = m_iSelectedThumbnailIndex - m_iIndexScrollingStartedOn;
						
					var iIndexDeltaSign = (int)Mathf.Sign(iIndexDelta);
					
					if (f1Spacing > m_fMaxScrollingThresholdToNextThumbnail)
						f1Spacing = m_fMaxScrollingThresholdToNextThumbnail;
					
					f1Spacing *= 0.5f;
					
					// Example: spacing times scale of 3 with a prefab width of 1 gives a threshold
					// of 0.5. At offset -1.0 with index 0 selected, the delta is 1.0, so the index
					// steps to 1 unless the selection moved the other way during this drag.
					if (f1ScrollingDelta != 0 && Mathf.Abs(f1ScrollingDelta) >= f1Spacing)
					{
						if (iIndexDelta == 0 || iScrollingDeltaSign == iIndexDeltaSign)
						{
							iNewSelectedThumbIndex += iScrollingDeltaSign;
							iNewSelectedThumbIndex = Mathf.Clamp(iNewSelectedThumbIndex, 0, m_iThumbnailCount - 1);
						}
					}
					
					StartRecentering(iNewSelectedThumbIndex);
				}
			}
		}
	}
	
	private void UpdateGallery()
	{
		var iPreviousSelectedThumbIndex = m_iSelectedThumbnailIndex;
		var f1CurrentSCrolling = CurrentScrolling();
		
		// The index comes from the transform rather than m_fScrollingOffset, so tween movement
		// also changes the selection.
		m_iSelectedThumbnailIndex = ScrollingOffset2ThumbnailIndex(f1CurrentSCrolling);
				
		if (m_iSelectedThumbnailIndex != iPreviousSelectedThumbIndex)
		{
			
			UpdateSelectedThumb(m_iSelectedThumbnailIndex, false);
			
			// Moving from 2 to 5 flips 2..4 left; moving from 5 to 2 flips 3..5 right. The new
			// center is flipped first.
			if (iPreviousSelectedThumbIndex < m_iSelectedThumbnailIndex)
			{
				UpdateUnselectedThumbnails(iPreviousSelectedThumbIndex,
										 m_iSelectedThumbnailIndex - 1, 
										 UniflowThumbnail.EThumbnailFlippingAnimation.Left, 
										 false);
			}
			else
			{
				UpdateUnselectedThumbnails(m_iSelectedThumbnailIndex + 1, 
										 iPreviousSelectedThumbIndex, 
										 UniflowThumbnail.EThumbnailFlippingAnimation.Right, 
										 false);	
			}
			
			if (m_dOnSelectedThumbUpdateHandler != null)
			{
				m_dOnSelectedThumbUpdateHandler(this,
											  	m_rThumbnails[iPreviousSelectedThumbIndex], 
											  	m_rThumbnails[m_iSelectedThumbnailIndex]);
			}
		}
	}

	
	public void SetupThumbnailZoom()
	{
		bool bZoomMode = false;
		
		
		// All three conditions hold only for a click that neither dragged past the threshold nor
		// happened during a tween.
		if (m_bIsUserScrolling == false 
			&& m_rUIEffectRecentring.isPlaying == false
			&& m_bUserScrolledEnough == false)
		{			
			bZoomMode = ShouldZoom();
		}
		
		if (bZoomMode)
		{	
			if (m_rUIEffectRecentring.isPlaying)
			{
				StopRecentering();		
			}

			m_bIsUserSwipePending = false;
			
			UniflowThumbnail oSelectedThumnail = m_rThumbnails[m_iSelectedThumbnailIndex];
			
			if (m_bZoomMode == false)
			{
				m_bZoomMode = true;
				
				// Scrolling stays off until PostZoomInSetup or PostZoomOutSetup turns it back on.
				m_bCanScroll = false;
				
				var oBackgroundView = m_rGalleryBackground.GetComponent<UniflowZoomBackground>();
				oBackgroundView.FadeIn();
				
				var rCurrentCamera = Camera.main;
				float fThumbHalfHeight = m_rThumbnailPrefab.GetComponent<Renderer>().bounds.extents.y
										 * m_rCachedTransform.localScale.y;
				
				float fThumbHalfWidth = m_rThumbnailPrefab.GetComponent<Renderer>().bounds.extents.x
										 * m_fThumbnailRatio * m_rCachedTransform.localScale.x;
				
				float fzDist;
				
				// When the camera aspect does not exceed the thumbnail's width-to-height, width is
				// the limiting side: aspect 1.33 against ratio 1.5 fits width.
				if (rCurrentCamera.aspect <= (m_fThumbnailRatio * m_rCachedTransform.localScale.x))
				{
					fzDist = UniflowUtils.DistanceToCameraFromFrustumWidth(rCurrentCamera, fThumbHalfWidth);	
				}
				else
				{
					fzDist = UniflowUtils.DistanceToCameraFromFrustumHeight(rCurrentCamera, fThumbHalfHeight);
				}					
				
				m_f3ZoomModeWorldPosition = rCurrentCamera.transform.position + rCurrentCamera.transform.forward * fzDist;

				// Turned 180 degrees about the camera's up axis, so the thumbnail faces the camera
				// at the zoom point.
				m_oZoomModeWorldRotation = Quaternion.AngleAxis(180.0f, rCurrentCamera.transform.up) * rCurrentCamera.transform.rotation;

				oSelectedThumnail.ZoomIn(m_f3ZoomModeWorldPosition, m_oZoomModeWorldRotation);
				
				if (m_dOnThumbZoomInEffectStartHandler != null)
				{
					m_dOnThumbZoomInEffectStartHandler(this, oSelectedThumnail);
				}
			}
			else
			{
				m_bZoomMode = false;
				
				m_bCanScroll = false;
				
				// Saved base and spacing are restored before any position is computed, so normal
				// layout positions are used from here on.
				m_f3BasePosition = m_f3SavedLocalBasePosition;
				m_fThumbnailSpacing = m_fSavedThumbnailSpacing;
				
				m_fScrollingOffset = ThumbnailIndex2ScrollingOffset(m_iSelectedThumbnailIndex);
				
				var oBackgroundView = m_rGalleryBackground.GetComponent<UniflowZoomBackground>();
				oBackgroundView.FadeOut();
				
				// Thumbnails return to their normal local positions, and the flips snap so that
				// only the selected one animates out.
				for (int i = 0; i < m_iThumbnailCount; ++i)
				{
					var rThumb = m_rThumbnails[i];
					rThumb.Replace(ThumbnailLocalPositionFromIndex(i));
					rThumb.isZoomed = false;
				}
				
				UpdateUnselectedThumbnails(0, 
										   m_iSelectedThumbnailIndex - 1, 
										   UniflowThumbnail.EThumbnailFlippingAnimation.Left, 
										   true);
				
				UpdateUnselectedThumbnails(m_iSelectedThumbnailIndex + 1, 
										   m_iThumbnailCount - 1, 
										   UniflowThumbnail.EThumbnailFlippingAnimation.Right, 
										   true);
				
				UpdateSelectedThumb(m_iSelectedThumbnailIndex, true);
				
				m_rCachedTransform.localRotation = m_oSavedLocalRotation;
				
				m_rCachedTransform.localPosition = CurrentGalleryLocalPosition();

				m_rUIEffectRecentring.startPosition = m_f3BasePosition;
				m_rUIEffectRecentring.startRotation = m_rCachedTransform.localRotation;
				
				// Resets the effect's start and offset to the restored layout, so the next tween
				// starts from the unzoomed position.
				m_rUIEffectRecentring.finalPositionOffset = m_fScrollingOffset * localRight;
			
				oSelectedThumnail.ZoomOut(m_f3ZoomModeWorldPosition, m_oZoomModeWorldRotation);
				
				if (m_dOnThumbZoomOutEffectStartHandler != null)
				{
					m_dOnThumbZoomOutEffectStartHandler(this, oSelectedThumnail);
				}
			}
		}
		
	}	

	public void PostZoomInSetup()
	{
		if (m_bZoomMode)
		{	
			var rCurrentCamera = Camera.main;
			
			UniflowThumbnail oSelectedThumnail = m_rThumbnails[m_iSelectedThumbnailIndex];
			var rSelectedThumbTransform = oSelectedThumnail.transform;
			
			//	Sync selected thumb coordinate to its world ones
			rSelectedThumbTransform.parent = null;
			
			//	Save var state before zoom
			m_f3SavedLocalBasePosition = m_f3BasePosition;
			m_oSavedLocalRotation =  m_rCachedTransform.localRotation;
			
			// Shifts the base by the world gap between the zoom point and the selected slot,
			// converted into parent space, so that slot lands on the zoomed thumbnail.
			var f3NewBasePosition = m_f3ZoomModeWorldPosition - ThumbnailWorldPositionFromIndex(m_iSelectedThumbnailIndex);
			
			if (m_rCachedTransform.parent != null)
			{
				m_f3BasePosition += m_rCachedTransform.parent.InverseTransformDirection(f3NewBasePosition);
			}
			else
			{
				m_f3BasePosition += f3NewBasePosition;
			}
			
			// The selected thumbnail has no parent here, so its local rotation is its world
			// rotation, and the gallery turns to match it before the thumbnail is reattached.
			m_rCachedTransform.localRotation = Quaternion.AngleAxis(180.0f, rSelectedThumbTransform.up) 
												* rSelectedThumbTransform.localRotation;
			
			m_rCachedTransform.localPosition = CurrentGalleryLocalPosition();
			
			rSelectedThumbTransform.parent = m_rCachedTransform;
			
			m_fSavedThumbnailSpacing = m_fThumbnailSpacing;
			
			// Spacing becomes either the full thumbnail width or the visible width at the zoom
			// distance divided by the x scale, so each neighbor sits just outside the view.
			if (rCurrentCamera.aspect <= (m_fThumbnailRatio * m_rCachedTransform.localScale.x))
			{
				float fThumbHalfWidth =  m_rThumbnailPrefab.GetComponent<Renderer>().bounds.extents.x  * m_fThumbnailRatio;
				m_fThumbnailSpacing = (2.0f * fThumbHalfWidth) ;

			}
			else
			{
				// The tangent of half the horizontal field of view times the camera distance gives
				// the half-width visible at the zoom point.
				float fFrustumHalfWidth = Mathf.Tan(UniflowUtils.HorizontalFOV(rCurrentCamera) * 0.5f);
				
				float fThumbHalfHeight = m_rThumbnailPrefab.GetComponent<Renderer>().bounds.extents.y
										 * m_rCachedTransform.localScale.y;
				
				float f1CameraDistance = UniflowUtils.DistanceToCameraFromFrustumHeight(rCurrentCamera, fThumbHalfHeight);
						
				float f1ZoomFrustumWidthAt1 = fFrustumHalfWidth * f1CameraDistance;
				
				m_fThumbnailSpacing = 2.0f * (f1ZoomFrustumWidthAt1 / m_fCachedScaledRightMagnitude ) ;
			}

			m_fScrollingOffset = ThumbnailIndex2ScrollingOffset(m_iSelectedThumbnailIndex);
			
			for (int i = 0; i < m_iThumbnailCount; ++i)
			{
				var rThumb = m_rThumbnails[i];
		
				// Every thumbnail snaps to the zoom pose at its new spaced position, and scrolling
				// is re-enabled before the effect's start values are reset.
				rThumb.Flip(UniflowThumbnail.EThumbnailFlippingAnimation.Zoom, true);
				rThumb.Replace(ThumbnailLocalPositionFromIndex(i));
				rThumb.isZoomed = true;
			}
			
			m_bCanScroll = true;
			
			m_rCachedTransform.localPosition = CurrentGalleryLocalPosition();
			
			m_rUIEffectRecentring.startPosition = m_f3BasePosition;
			m_rUIEffectRecentring.startRotation = m_rCachedTransform.localRotation;
			
			m_rUIEffectRecentring.finalPositionOffset = m_fScrollingOffset * localRight;
			
			if (m_dOnThumbZoomInEffectEndHandler != null)
			{
				m_dOnThumbZoomInEffectEndHandler(this, oSelectedThumnail);
			}
		}
	}
	
	public void PostZoomOutSetup()
	{
		// Ends a zoom-out: scrolling resumes, and the end event receives the selected thumbnail.
		m_bCanScroll = true;

		if (m_dOnThumbZoomOutEffectEndHandler != null)
		{
			m_dOnThumbZoomOutEffectEndHandler(this, m_rThumbnails[m_iSelectedThumbnailIndex]);
		}
	}
	
		
	private void ToggleGalleryBackground(bool a_bEnable)
	{
		if (a_bEnable)
		{
			// The first thumbnail sits at the local origin, so half the last position is the
			// strip's center: 5 thumbnails with spacing 0.35 give (0.7, 0, 0.1) after the 0.1 z
			// offset.
			var f3LastThumbLocalCoords = ThumbnailLocalPositionFromIndex(m_iThumbnailCount - 1);
			var f3ThumbsLocalCentroid = f3LastThumbLocalCoords * 0.5f;
			f3ThumbsLocalCentroid.z += 0.1f;
			
			var f3Scale = Vector3.one;
			// Width scales with ratio times count so that the background spans every thumbnail.
			f3Scale.x = m_fThumbnailRatio * m_iThumbnailCount;
			
			m_rGalleryBackground.transform.localPosition = f3ThumbsLocalCentroid;
			m_rGalleryBackground.transform.localScale = f3Scale;
			
			m_rGalleryBackground.active = true;
		}
		else
		{
			m_rGalleryBackground.active = false;
		}
	}
		
	private bool ShouldZoom ()
	{
		// Every handler is called, even after one returns false, because each call happens before
		// the AND.
		bool bZoomMode = zoomThumbnailOnClick;
		
		if (m_dOnThumbClickEventHandler != null)
		{
			bZoomMode = true;
			var oSelectedThumnail = m_rThumbnails[m_iSelectedThumbnailIndex];
			
			foreach (OnThumbnailClickEvent dHandler in m_dOnThumbClickEventHandler.GetInvocationList()) 
			{
				bool bReturnedZoomMode = dHandler(this, oSelectedThumnail);
				bZoomMode = bZoomMode && bReturnedZoomMode;
			}
		}
		
		return bZoomMode;
	}

	private void StartRecentering(int a_iThumbnailIndex) 
	{
		// Uses the default duration with EaseOutCirc, used by the selectedThumbnail setter and by
		// drag releases.
		StartRecentering(a_iThumbnailIndex, 
						 m_fRecenteringDuration,
						 gkInterpolate.EaseType.EaseOutCirc);
	}
	
	private void StartRecentering(int a_iThumbnailIndex, 
						          float a_fRecenteringDuration,
								  gkInterpolate.EaseType a_eEasing)
	{
		if (ShouldRecenter(a_iThumbnailIndex))
		{
		
			// A running tween is interrupted mid-way, so the offset is first synced from the
			// actual position and the new tween starts from there.
			if (m_rUIEffectRecentring.isPlaying)
			{
				m_fScrollingOffset = CurrentScrolling();
			}
			
			float fScrollingTarget = ThumbnailIndex2ScrollingOffset(a_iThumbnailIndex);
			
			// The effect is paused, given the current then the target offset, then restarted with
			// the new duration and easing; the order of these writes is kept as is.
			m_rUIEffectRecentring.Pause();

			m_rUIEffectRecentring.time = m_rUIEffectRecentring.duration;
			m_rUIEffectRecentring.finalPositionOffset = m_fScrollingOffset * localRight;
			m_rUIEffectRecentring.time = m_rUIEffectRecentring.duration;
			m_rUIEffectRecentring.finalPositionOffset = fScrollingTarget * localRight;
			m_rUIEffectRecentring.duration = a_fRecenteringDuration;
			m_rUIEffectRecentring.easing = a_eEasing;

			m_rUIEffectRecentring.Restart();
			
			// Raised before the selection changes, so the from thumbnail is still the current one.
			if (m_dOnRecenteringEffectStartHandler != null)
			{
				m_dOnRecenteringEffectStartHandler(this, m_rThumbnails[m_iSelectedThumbnailIndex], m_rThumbnails[a_iThumbnailIndex]);
			}
		}
		
		// Cleared even when a handler vetoes the tween, so a release is not retried on every later
		// frame.
		m_bIsRecenteringPending = false;
	}
	
	private void StopRecentering()
	{
		// The offset is synced before pausing, so the next drag accumulates from where the gallery
		// stopped.
		m_fScrollingOffset = CurrentScrolling();
		
		m_rUIEffectRecentring.Pause();
		
		m_bIsRecenteringPending = false;
		
		if (m_dOnRecenteringEffectEndHandler != null)
		{
			m_dOnRecenteringEffectEndHandler(this, m_rThumbnails[m_iSelectedThumbnailIndex]);
		}
	}

	private void EndOfRecenteringEffect(bool a_bEffectPlayedForward)
	{
		m_bIsRecenteringPending = false;
		
		// Keeps m_fScrollingOffset equal to the tween's final position so later drags and zoom
		// math start from it.
		m_fScrollingOffset = CurrentScrolling();
		
		if (m_dOnRecenteringEffectEndHandler != null)
		{
			m_dOnRecenteringEffectEndHandler(this, m_rThumbnails[m_iSelectedThumbnailIndex]);
		}
	}
	
	private bool ShouldRecenter (int a_iThumbnailIndex)
	{
		// With no handler the answer is true; with handlers, every one is called and all must
		// agree.
		bool bRecenter = true;
		
		if (m_dOnRecenteringEventHandler != null)
		{
			var rThumbnailFrom = m_rThumbnails[m_iSelectedThumbnailIndex];
			var rThumbnailTo = m_rThumbnails[a_iThumbnailIndex];
			
			foreach (OnRecenteringEvent dHandler in m_dOnRecenteringEventHandler.GetInvocationList()) 
			{
				bool bReturnedRecentering = dHandler(this, rThumbnailFrom, rThumbnailTo);
				bRecenter = bRecenter && bReturnedRecentering;
			}
		}
		
		return bRecenter;
	}
	
	// Utils
	// ------------------------------------------------------

	private float CurrentThumbnailFloatIndex()
	{		
		float fCurrentScrolling = CurrentScrolling();
		float fSpacing = -m_fThumbnailSpacing * m_fCachedScaledRightMagnitude;
		
		// Fractional index: an offset of -0.525 with spacing 0.35 and scale 1 gives 1.5, midway
		// between thumbnails 1 and 2.
		return fCurrentScrolling / fSpacing;
	}

	private Vector3 ThumbnailLocalPositionFromIndex(int a_iThumbnailIndex)
	{			
		return a_iThumbnailIndex * m_fThumbnailSpacing * Vector3.right;
	}

	private Vector3 ThumbnailWorldPositionFromIndex(int a_iThumbnailIndex)
	{
		// Goes through localToWorldMatrix, so the result includes the gallery's current position,
		// rotation and scale.
		return m_rCachedTransform.localToWorldMatrix.MultiplyPoint(ThumbnailLocalPositionFromIndex(a_iThumbnailIndex));
	}

	private Vector3 CurrentGalleryLocalPosition()
	{
		var f3CurrentPosition = m_f3BasePosition + m_fScrollingOffset * localRight;
		return f3CurrentPosition;
	}

	private int ScrollingOffset2ThumbnailIndex(float a_fScrollingOffset)
	{
		// Rounds to the nearest slot: with a step of -0.35, offset -0.5 gives floor(-0.675 /
		// -0.35) = 1 and offset -0.55 gives 2. Zero or positive offsets map to 0, and results are
		// clamped to the last index.
		if (a_fScrollingOffset < 0) 
		{
			float f1Spacing = -m_fThumbnailSpacing * m_fCachedScaledRightMagnitude;
			float f1RecenteringLowerBound = a_fScrollingOffset + (f1Spacing * 0.5f);
			return Mathf.Clamp(Mathf.FloorToInt(f1RecenteringLowerBound / f1Spacing), 0, m_iThumbnailCount - 1);	
		}
	
		return 0;
	}
	
	private float ThumbnailIndex2ScrollingOffset(int a_iThumbnailIndex)
	{
		// Index 3 with spacing 0.35 and x scale 1 gives -1.05.
		return -a_iThumbnailIndex * m_fThumbnailSpacing * m_fCachedScaledRightMagnitude;
	}
	
	private float CurrentScrolling()
	{
		Vector3 f3ScrollingOffset = m_rCachedTransform.localPosition - m_f3BasePosition;

		// Measures the actual offset from the transform and caps it at 0, so going past the first
		// thumbnail reads as 0.
		return Mathf.Clamp(Vector3.Dot(localRight, f3ScrollingOffset), Mathf.NegativeInfinity, 0);
	}
	
	
	// GIZMOS ---------------------------------------------------------------
	
	void OnDrawGizmos()
	{		
		var rCurrentCamera = Camera.main;

		Vector3 f3RenderingEffectCenter = transform.position;
		var	 f3RenderingAxis = transform.right;
		
		var	 f3FromUniflowToCamera = f3RenderingEffectCenter - rCurrentCamera.transform.position;
		// The vector points from the camera to the gallery, so negating it and projecting onto the
		// axis finds the axis point closest to the camera.
		var f3AxisCameraProjection = f3RenderingEffectCenter + Vector3.Project(-f3FromUniflowToCamera, f3RenderingAxis);
	
		var f3NormalGalleryRenderingPlaneAxis = Vector3.Cross(f3RenderingAxis, f3FromUniflowToCamera);
		f3NormalGalleryRenderingPlaneAxis = f3NormalGalleryRenderingPlaneAxis.normalized;

		// The two green lines mark the input band, half size on each side of the axis and drawn 5
		// units each way, matching the test in ManageInputScrolling.
		Vector3 f3UpperLine = f3AxisCameraProjection + m_fPlaneColliderHalfSize * f3NormalGalleryRenderingPlaneAxis;
		Vector3 f3LowerLine = f3AxisCameraProjection - m_fPlaneColliderHalfSize * f3NormalGalleryRenderingPlaneAxis;
			
		Gizmos.color = Color.green;
		Gizmos.DrawLine(f3LowerLine - 5.0f * f3RenderingAxis, f3LowerLine + 5.0f * f3RenderingAxis);
		Gizmos.DrawLine(f3UpperLine - 5.0f * f3RenderingAxis, f3UpperLine + 5.0f * f3RenderingAxis);
		
		var f3Scale = transform.localScale;
		f3Scale.x *= m_fThumbnailRatio;
		f3Scale.y *= 1.0f;
		f3Scale.z *= 0.1f;
		
		// The red box shows one thumbnail's footprint at the gallery origin, scaled by ratio and
		// flattened to 0.1 in z.
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(Vector3.zero, f3Scale);
	}
}
