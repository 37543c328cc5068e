/*
 * Runs a horizontally scrolling ring of character buttons spaced 135 units apart. Drags set the
 * Rigidbody velocity of this object, and each frame MoveButtons moves the button that falls off
 * one end to the other end, so the ring never runs out. Pressing an unlocked button stores it as
 * _activeButton and opens the shared fly-out. Opening the fly-out calls MoveToActive, which glides
 * that button to the centre, and the fly-out's variant choice comes back through SetVariant to
 * raise OnImageVariantSelected. ResetPosition rebuilds the layout and edge indices, and a separate
 * coroutine cross-fades the header logos whenever the logo trigger reports a new name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ImageSlider : MonoBehaviour
{
	public ImageSliderFlyOut flyOut;
	public Transform backSprites;
	public DragRecognizer recognizeDrag;

	/// <summary>
	/// Button last opened or selected; ResetPosition centres the ring on it and LateUpdate keeps
	/// the fly-out attached to it.
	/// </summary>
	private ImageSliderButton _activeButton;
	private string _imageName;
	private Character _selectedCharacter;
	private int _variant;
	private bool _isDragging;
	/// <summary>
	/// Stays false until 0.5 s after Init and again after DeInit; MoveToActive does nothing while
	/// it is false.
	/// </summary>
	private bool _canMove = false;
	private bool _isTransLogo = false;
	/// <summary>
	/// True while TrackDragging follows a drag; SetToNearestIcon stops as soon as it turns true,
	/// and it keeps HandleDragOnGesture from starting a second tracker.
	/// </summary>
	private bool _isSliderMoving = false;
	/// <summary>
	/// False until the first logo transition finishes, so the first run only fades the current logo
	/// in without animating an outgoing one.
	/// </summary>
	private bool _notFirstTimerLogoTransition = false;
	/// <summary>
	/// Ring bookkeeping: the two object indices are the _sortedButtons entries at each end, the
	/// track positions are the slider x values that trigger the next recycle, and the target
	/// positions are the next free slots beyond each end. ResetPosition overwrites all of them.
	/// </summary>
	private int leftObjectIndex = 0;
	private float leftTrackPosition = 135;
	private float rightTrackPosition = -135;
	private float leftTargetPosition = -1620;
	private float rightTargetPosition = 1620;
	private int rightObjectIndex = 24;

	public List<ImageSliderButton> Buttons = new List<ImageSliderButton>();

    /// <summary>
    /// Buttons minus hidden locked characters, in order; indexInList, the edge indices and
    /// ResetPosition all refer to positions in this list.
    /// </summary>
    private List<ImageSliderButton> _sortedButtons = new List<ImageSliderButton>();
	
	public delegate void ImageVariantSelectedDelegate (Character selectedCharacter, string selectedImage, int selectedVariant);
	public event ImageVariantSelectedDelegate OnImageVariantSelected;

	public delegate void ToggleFlyOutDelegate (bool active);
	public event ToggleFlyOutDelegate OnToggleFlyOut;

    public UISprite[] logos;
    public float logoOutPositionY;
    public float logoTransitionTime;
	/// <summary>
	/// Indices into logos of the logo fading in and the one fading out; both start at 0.
	/// </summary>
	private int _currentLogoIndex = 0;
	private int _lastLogoIndex = 0;
    public GameObject rightDisneyBack;
    public int rightDisneyIndex;
    public int leftDisneyIndex;

	public WhichLogoTrigger logoTrigger;
	
	/// <summary>
	/// Clamp for the fastest drag tier; SetToNearestIcon has a local of the same name that hides
	/// it.
	/// </summary>
	private float speed;
	
	public void Awake ()
	{
        speed = 3;
	}
	
	public void Start ()
	{
		// Every configured button is hooked, including ones Init later hides.
		foreach (ImageSliderButton sliderButton in Buttons)
		{
			sliderButton.OnImageSliderButtonClicked += HandleOnImageButtonClicked;
		}
		logoTrigger.OnLogoChange += HandleOnLogoChange;
		// Each fly-out button raises OnImageVariantSelected for the current selection with its
		// fixed variant 0, 1 or 2.
		UIEventListener.Get(flyOut.button1.gameObject).onClick += (GameObject go) =>
		{
			OnImageVariantSelected(_selectedCharacter, _imageName, 0);
		};
		UIEventListener.Get(flyOut.button2.gameObject).onClick += (GameObject go) =>
		{
			OnImageVariantSelected(_selectedCharacter, _imageName, 1);
		};
		UIEventListener.Get(flyOut.button3.gameObject).onClick += (GameObject go) =>
		{
			OnImageVariantSelected(_selectedCharacter, _imageName, 2);
		};
		// Gives the fly-out its back reference, which its SetActive and SetVariant call into.
		flyOut.SetSlider(this);

        StartCoroutine("TransitionLogos");
    }
	
	//We need to do this because the buttons dont exist until the UI starts
	public void OnEnable ()
	{
		_lateUpdateNeeded = true;
	}
	
	public void Init ()
	{
        // A fresh copy lets a repeated Init filter the full configured list again.
        _sortedButtons = new List<ImageSliderButton>(Buttons);

		// remove any unavailable characters from the list of characters to use
		Character[] unavailableCharacters = Utilities.GetUnavailableCharacters().ToArray();
		// For each unavailable character still locked for the current brusher, the first matching
		// button is hidden and removed.
		foreach (Character toRemove in unavailableCharacters)
		{
			// if character is unlocked, leave it in
			if (Data.Runtime.currentBrusher.IsCharacterUnlocked(Utilities.ToAvatarString(toRemove)))
				continue;
			
			for (int j=0; j<_sortedButtons.Count; j++)
			{
				if (_sortedButtons[j].character == toRemove)
				{
					_sortedButtons[j].gameObject.SetActive(false);
					_sortedButtons.RemoveAt(j);
					break;
				}
			}
		}
		// indexInList must match the position in _sortedButtons, because ResetPosition uses it as
		// the middle index.
		int i = 0;
		foreach(ImageSliderButton button in _sortedButtons)
		{
			button.gameObject.SetActive(true);
			button.indexInList = i;
			i ++;
		}

		
		// DeInit removes this handler, so each Init is expected to be followed by a DeInit before
		// the next Init.
		recognizeDrag.OnGesture += HandleDragOnGesture;
		// DeInit cancels this if it has not fired yet.
		Invoke("MakeCanMove", 0.5f);
		
		// Restores the stored avatar and pose, skipped when no avatar is set or the pose is -1.
		if (!string.IsNullOrEmpty(Data.Runtime.currentBrusher.avatar) && Data.Runtime.currentBrusher.avatarPose != -1)
		{
			SetSelected(Data.Runtime.currentBrusher.avatar, Data.Runtime.currentBrusher.avatarPose);
		}
	
		ResetPosition();
	}
	
	private void MakeCanMove ()
	{
		_canMove = true;
	}

	public void DeInit()
	{
		// StopAllCoroutines also cuts off a running logo transition, so the following lines put
		// the logos in their finished state: current fully shown at normal scale, previous hidden.
		CancelInvoke ("MakeCanMove");
		StopAllCoroutines ();

		logos [_currentLogoIndex].alpha = 1f;
		logos [_lastLogoIndex].alpha = 0f;
		logos [_currentLogoIndex].transform.localScale = new Vector3 (1, 1, 1);

		_canMove = false;
		_isDragging = false;
		_isSliderMoving = false;

		recognizeDrag.OnGesture -= HandleDragOnGesture;
	}
	
	public void HandleOnImageButtonClicked (ImageSliderButton activeButton)
	{
		// A press during a drag, or on a locked button, is ignored.
		if (!_isDragging && !activeButton.IsLocked())
		{
			_activeButton = activeButton;
			ToggleFlyOut(activeButton.character, activeButton.ImageName, activeButton.Variant);
			Singleton<FXManager>.Instance.StartFX(FX.CircleFlashSmall, activeButton.transform);
		}
	}

	/// <summary>
	/// When both indices are equal, as at the start, _lastLogoIndex is kept; otherwise the outgoing
	/// current index becomes the last one. Example: from 0/0 a change to index 1 gives current 1,
	/// last 0; a further change to 2 gives current 2, last 1.
	/// </summary>
	private void HandleOnLogoChange(string logoName)
	{
		bool haveToInterpolateScale = false;
		if (_currentLogoIndex == _lastLogoIndex) {
			haveToInterpolateScale = true;
		}

		if (!haveToInterpolateScale) {
			_lastLogoIndex = _currentLogoIndex;
		}

		// Matching ignores case; an unrecognised name keeps the current index but still restarts
		// the transition.
		switch (logoName.ToLowerInvariant ()) {
			case "disney":
				_currentLogoIndex = 0;
				break;
			case "avengers":
				_currentLogoIndex = 1;
				break;
			case "starwars":
				_currentLogoIndex = 2;
				break;
			default:
				break;
		}

		// Restarting interrupts any transition in progress; TransitionLogos resets alpha, position
		// and scale itself when it begins.
		StopCoroutine ("TransitionLogos");
		StartCoroutine ("TransitionLogos");
	}
	
	/// <summary>
	/// Averages the current velocity with a scaled drag delta, with the tier chosen by the size of
	/// the delta. Example from rest: a delta of 20 gives (0 + 20/4) / 2 = 2.5; a delta of 40 gives
	/// 5, clamped to 3; a delta of 4 gives (0 + 4/2) / 2 = 1 with drag 2.
	/// </summary>
	private void HandleDragOnGesture (DragGesture gesture)
	{
		if (gesture.Phase == ContinuousGesturePhase.Ended || gesture.Phase == ContinuousGesturePhase.None)
		{
			_isDragging = false;
			return;
		}

		float dist = Mathf.Abs(gesture.DeltaMove.x);
		Vector3 velocity = Vector3.zero;
		// Only this fastest tier is clamped to plus or minus speed.
		if(dist > 5f)
		{
			velocity.x = Mathf.Clamp((GetComponent<Rigidbody>().velocity.x + (gesture.DeltaMove.x / 4f)) / 2f, -speed, speed);
			GetComponent<Rigidbody>().drag = 5f;
		}else if(dist > 2f && dist <= 5f)
		{
			velocity.x = (GetComponent<Rigidbody>().velocity.x + (gesture.DeltaMove.x / 2f)) / 2f;
			GetComponent<Rigidbody>().drag = 2f;
		}
		else if(dist > 1f && dist <= 2f)
		{
			velocity.x = (GetComponent<Rigidbody>().velocity.x + (gesture.DeltaMove.x / 1f)) / 2f;
			GetComponent<Rigidbody>().drag = 2f;
		}else if(dist > 0.05f && dist <= 1f)
		{
			velocity.x = (GetComponent<Rigidbody>().velocity.x + (gesture.DeltaMove.x / 1f)) / 4f;
			GetComponent<Rigidbody>().drag = 2f;
		}else{
			_isDragging = false;
			return;
		}

		
		_isDragging = true;
		GetComponent<Rigidbody>().velocity = velocity;


		
		// TrackDragging clears this flag once the slider has slowed down.
		if (!_isSliderMoving) {
			_isSliderMoving = true;
			StartCoroutine(TrackDragging());
		}
	}
	
	private bool _lateUpdateNeeded;
	/// <summary>
	/// Runs the refresh requested by OnEnable once: re-reads the lock state of each listed button,
	/// then rebuilds the layout.
	/// </summary>
	private void LateUpdate ()
	{
		if (_lateUpdateNeeded)
		{
			_lateUpdateNeeded = false;
		
			if (Data.Runtime.currentBrusher != null)
			{
				// update locked status of buttons
				foreach (ImageSliderButton sliderButton in _sortedButtons)
				{
					bool unlocked = Data.Runtime.currentBrusher.IsCharacterUnlocked(sliderButton.ImageName);
					sliderButton.SetIsLocked(!unlocked);
				}
			}
			
			ResetPosition();
		}
		
		// The fly-out is re-attached every frame because the buttons move with the slider.
		if (_activeButton == null)
		{
			return;
		}

		//moves flyout
		flyOut.UpdateTransform(_activeButton.transform);
	}


	/// <summary>
	/// Recycles at most one button per call, so a fast move catches up over several frames. Past
	/// leftTrackPosition the rightmost button goes to the free left slot; past rightTrackPosition
	/// the leftmost goes right. Then all four positions shift by 135 and both indices step with
	/// wrap-around. Example with 10 buttons after ResetPosition (left 1, right 0): at x &gt;= 135,
	/// button 0 moves to -675, the indices become 0 and 9, and the next trigger is x &gt;= 270.
	/// </summary>
	private void MoveButtons()
	{

		if ((transform.localPosition.x) >= leftTrackPosition) {

			_sortedButtons[rightObjectIndex].gameObject.transform.localPosition = new Vector3(leftTargetPosition,0,0);
            // The back object is shown or hidden when the wrapping button is at one of the two
            // configured indices; the other branch flips the same cases.
            if (rightObjectIndex == rightDisneyIndex) {
                rightDisneyBack.SetActive(true);
            }else if (rightObjectIndex == leftDisneyIndex) {
                rightDisneyBack.SetActive(false);
            }


			leftTargetPosition -= 135;
			leftTrackPosition += 135;
			rightTargetPosition -= 135;
			rightTrackPosition += 135;

			leftObjectIndex--;
			rightObjectIndex--;
		}else if ((transform.localPosition.x) <= rightTrackPosition) {


			_sortedButtons[leftObjectIndex].gameObject.transform.localPosition = new Vector3(rightTargetPosition,0,0);

            if (leftObjectIndex == rightDisneyIndex) {
                rightDisneyBack.SetActive(false);
            }else if (leftObjectIndex == leftDisneyIndex) {
                rightDisneyBack.SetActive(true);
            }

			leftTargetPosition += 135;
			leftTrackPosition -= 135;
			rightTargetPosition += 135;
			rightTrackPosition -= 135;
			
			rightObjectIndex++;
			leftObjectIndex++;
		}
		
		// Keeps both indices within 0 to Count-1 so the ring stays closed.
		if (rightObjectIndex < 0) {
			rightObjectIndex = _sortedButtons.Count - 1;
		}else if (rightObjectIndex > _sortedButtons.Count - 1) {
			rightObjectIndex = 0;
		}
		if (leftObjectIndex < 0) {
			leftObjectIndex = _sortedButtons.Count - 1;
		}else if (leftObjectIndex > _sortedButtons.Count - 1) {
			leftObjectIndex = 0;
		}
	}
	
	/// <summary>
	/// Ignored without a selection or before _canMove. StopAllCoroutines ends drag tracking and any
	/// logo transition, so the logos are snapped to their final state.
	/// </summary>
	public void MoveToActive()
	{

		if (_activeButton != null && _canMove)
		{
			StopAllCoroutines ();
			
			logos [_currentLogoIndex].alpha = 1f;
			logos [_lastLogoIndex].alpha = 0f;
            logos [_currentLogoIndex].transform.localScale = new Vector3(1,1,1);

			//Find the end position from the valid targets around the current center position.
			Vector3 activeButtonTargetPosition = _activeButton.transform.localPosition;
			// The slider sits at minus the button's local x to bring that button to the centre.
			activeButtonTargetPosition.x = -activeButtonTargetPosition.x;

			// Must be cleared before SetToNearestIcon, whose loop runs only while it is false; the
			// stopped TrackDragging can no longer clear it.
			_isSliderMoving = false;


			// move the item to the center of screen

			if (!Mathf.Approximately(activeButtonTargetPosition.x, transform.localPosition.x)) {
				// Started only when the button is not already centred.
				StartCoroutine(SetToNearestIcon(activeButtonTargetPosition));
			}

           
		}
	}

	/// <summary>
	/// Lays the listed buttons on a 135-unit grid around the middle index (the selected button, or
	/// Round(Count/2) without one), wrapping indices so about half sit left and the rest right.
	/// Example with 10 buttons and no selection: middle 5; buttons 5 to 1 at 0 to -540, buttons 6
	/// to 9 and 0 at 135 to 675, edge indices 1 and 0, targets -675 and 810. Needs at least one
	/// button.
	/// </summary>
	public void ResetPosition()
	{

		// The centre button is placed at 0 and the slider ends at x 0, so the recycle thresholds
		// restart one step to either side.
		leftTrackPosition = 135;
		rightTrackPosition = -135;
		
		int middle;
		int widthadjust = Mathf.RoundToInt(_sortedButtons.Count/2f);
		Vector3 pos = Vector3.zero;
		if (_activeButton != null)
		{
			middle = _activeButton.indexInList;
		}else
		{
			middle = widthadjust;
		}

		_sortedButtons[middle].gameObject.transform.localPosition = Vector3.zero; 
		
		for(int i =0; i < widthadjust; i ++)
		{
			pos.x = -135 * i;
			if (middle - i >= 0) {
				_sortedButtons[middle - i].gameObject.transform.localPosition = pos;
				leftObjectIndex = middle - i;
			}else{
				_sortedButtons[middle - i + _sortedButtons.Count].gameObject.transform.localPosition = pos;
				leftObjectIndex = middle - i + _sortedButtons.Count;
			}
		}

		// Next free slot beyond the leftmost placed button.
		leftTargetPosition = pos.x - 135;

		int widthadjusttwo = _sortedButtons.Count - widthadjust;
		for(int i =1; i <= widthadjusttwo; i ++)
		{
			pos.x = 135 * i;
			if (middle + i >= _sortedButtons.Count) {
				_sortedButtons[middle + i - _sortedButtons.Count].gameObject.transform.localPosition = pos;
				rightObjectIndex = middle + i - _sortedButtons.Count;
			}else{
				_sortedButtons[middle + i].gameObject.transform.localPosition = pos;
				rightObjectIndex = middle + i;
			}
		}
		
		rightTargetPosition = pos.x + 135;

		// Drops leftover drag momentum so the new layout does not drift.
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		
		transform.localPosition = new Vector3(_activeButton != null ? -_activeButton.transform.localPosition.x : 0, 0, 0);
	}
	
	/// <summary>
	/// Opens the fly-out for a newly chosen image or when it is closed; choosing the open image
	/// again closes it. Passing the variant to the fly-out calls back into SetVariant and so raises
	/// OnImageVariantSelected. OnToggleFlyOut fires only when the open state really changes. Needs
	/// _activeButton set beforehand.
	/// </summary>
	public void ToggleFlyOut(Character selectedChar, string imageName, int variant)
	{
		bool previousActive = flyOut.IsActive;
		
		bool toggle = imageName != _imageName || flyOut.IsActive == false; // toggle fly-out if new character selected *OR* menu is inactive with current selection
		_imageName = imageName;
		_selectedCharacter = selectedChar;
		_variant = variant;

		//set fly out atlas to match the character.
		if (imageName.Contains ("Vader") || imageName.Contains ("Yoda") || imageName.Contains ("StormTrooper") || imageName.Contains ("BB8") || imageName.Contains ("Rey")) {
			flyOut.button1.GetComponent<UISprite> ().atlas = ImageManager.says.starWarsAtlas;
			flyOut.button2.GetComponent<UISprite> ().atlas = ImageManager.says.starWarsAtlas;
			flyOut.button3.GetComponent<UISprite> ().atlas = ImageManager.says.starWarsAtlas;
		}else if(imageName.Contains ("Dory") || imageName.Contains ("Nemo")) {
			flyOut.button1.GetComponent<UISprite>().atlas = ImageManager.says.doryAtlas;
			flyOut.button2.GetComponent<UISprite>().atlas = ImageManager.says.doryAtlas;
			flyOut.button3.GetComponent<UISprite>().atlas = ImageManager.says.doryAtlas;
		}else if(imageName.Contains ("Incredibles")) {
			flyOut.button1.GetComponent<UISprite>().atlas = ImageManager.says.incredbilesAtlas;
			flyOut.button2.GetComponent<UISprite>().atlas = ImageManager.says.incredbilesAtlas;
			flyOut.button3.GetComponent<UISprite>().atlas = ImageManager.says.incredbilesAtlas;
		}else{
			// Names that match none of the substrings above use characterAtlas.
			flyOut.button1.GetComponent<UISprite> ().atlas = ImageManager.says.characterAtlas;
			flyOut.button2.GetComponent<UISprite> ().atlas = ImageManager.says.characterAtlas;
			flyOut.button3.GetComponent<UISprite> ().atlas = ImageManager.says.characterAtlas;
		}

		flyOut.UpdateTransform (_activeButton.transform);
		flyOut.SetImageName (_imageName);
		flyOut.SetVariant (_variant);
		flyOut.SetActive (toggle);

		if (previousActive != toggle && OnToggleFlyOut != null)
		{
			OnToggleFlyOut(toggle);
		}
	}

	/// <summary>
	/// Raises OnImageVariantSelected first, then updates the active button, whose Variant setter
	/// swaps its sprite.
	/// </summary>
	public void SetVariant (int variant)
	{
		_variant = variant;

		OnImageVariantSelected(_selectedCharacter, _imageName, _variant);

		// Unity object test: false for null or destroyed buttons.
		if (_activeButton)
		{
			_activeButton.Variant = _variant;
		}
	}

	/// <summary>
	/// Acts only when the current brusher has the image unlocked. The old selection is cleared
	/// first, so an unmatched name leaves nothing selected; a match is found ignoring case, then
	/// toggled, given the requested variant and centred.
	/// </summary>
	public void SetSelected (string imageName, int variant)
	{
		if (Data.Runtime.currentBrusher.IsCharacterUnlocked (imageName)) {
			_imageName = string.Empty;
			_variant = -1;
			_activeButton = null;
			foreach (ImageSliderButton sliderButton in _sortedButtons) {
				if (sliderButton.ImageName != null && sliderButton.ImageName.ToUpperInvariant () ==
				    imageName.ToUpperInvariant ()) {
					_activeButton = sliderButton;
					break;
				}
			}

			if (_activeButton == null) {
				return;
			}
		
			ToggleFlyOut (_activeButton.character, _activeButton.ImageName, _activeButton.Variant);
			SetVariant (variant);
		
			ResetPosition ();
		}
	}
	
	
	/// <summary>
	/// An argument of Vector3.up snaps to the nearest grid slot at 1 unit per second (x 200 goes to
	/// 135); any other value moves to its x at 700 units per second, so 350 units take 0.5 s.
	/// Progress is elapsed time times speed over the start distance.
	/// </summary>
	private IEnumerator SetToNearestIcon(Vector3 targetPosition)
	{
		Vector3 startPosition = transform.localPosition;
		
		float speed = 1f;
		Vector3 destPosition;
		if (targetPosition == Vector3.up)
		{
			destPosition = new Vector3 (Mathf.Round(startPosition.x / 135f) * 135f, 0, 0);
		}else
		{
			speed = 700f;
			destPosition = new Vector3(targetPosition.x, 0, 0);
		}
		
		float destX = destPosition.x;
		float startTime = Time.time;
		float startLength = Vector3.Distance(startPosition, destPosition);
		float curDistance = Vector3.Distance(startPosition, destPosition);
		float curTime = Time.time;
		// Ends early if a drag starts; either way the position is then set to the destination.
		while (!_isSliderMoving && curDistance > 1f)
		{
			float distanceTrav = (Time.time - startTime) * speed;
			float curPercent = distanceTrav / startLength;
			transform.localPosition = Vector3.Lerp(startPosition, destPosition, curPercent);
			
			curDistance = Vector3.Distance(transform.localPosition, destPosition);

			MoveButtons();
			
			yield return null;
		}
		transform.localPosition = destPosition;
		
		yield return null;
	}

	/// <summary>
	/// Recycles buttons each frame while Rigidbody drag slows the slider; below 0.25 speed it stops
	/// the body and clears both drag flags, which ends the loop.
	/// </summary>
	private IEnumerator TrackDragging ()
	{
		while (_isSliderMoving)
		{
			MoveButtons ();

			if (GetComponent<Rigidbody> ().velocity.magnitude < 0.25f)
			{
				GetComponent<Rigidbody> ().velocity = Vector3.zero;
				_isDragging = false;
				_isSliderMoving = false;
			}

			yield return null;
		}
	}

    /// <summary>
    /// Runs for logoTransitionTime seconds: the outgoing logo also drops from y 0 to -70. A time of
    /// zero or less skips straight to the final state, and Lerp clamps progress, so overshooting
    /// time on the last frame still ends at the final values.
    /// </summary>
    IEnumerator TransitionLogos() {
        if (logos == null) {
            yield break;
        }

		for (int i = 0; i < logos.Length;i++) {
			// Hides every logo not taking part, which matters after an interrupted transition.
			if (i != _currentLogoIndex && i != _lastLogoIndex) {
				logos [i].alpha = 0f;
			}
		}
		logos [_currentLogoIndex].transform.localPosition = Vector3.zero;
		logos [_currentLogoIndex].transform.localScale = new Vector3 (1.5f, 1.5f, 1.5f);		//make the next icon fade in and scale up
		logos [_currentLogoIndex].alpha = 0f;
		if (_notFirstTimerLogoTransition) {
			logos [_lastLogoIndex].transform.localPosition = Vector3.zero;
			logos [_lastLogoIndex].transform.localScale = new Vector3 (1f, 1f, 1f);		//move out and fade old icon
			logos [_lastLogoIndex].alpha = 1f;
		}
		float startTime = Time.time;
        float curTimer = logoTransitionTime;
        while (curTimer > 0) { 
			float transitionTime = (Time.time - startTime) / logoTransitionTime;    //how far we are through the scale
			logos[_currentLogoIndex].alpha = Mathf.Lerp (0f, 1f, transitionTime);
			if (_notFirstTimerLogoTransition) {
				logos[_lastLogoIndex].alpha = Mathf.Lerp(1f, 0f, transitionTime);
			}
			Vector3 workingVector = new Vector3(0f, Mathf.Lerp(0f, -70f, transitionTime),0f);
			if (_notFirstTimerLogoTransition) {
				logos[_lastLogoIndex].transform.localPosition = workingVector;
			}
			float curScale = Mathf.Lerp(1.5f, 1f, transitionTime);
			workingVector = new Vector3(curScale,curScale,curScale);
            logos[_currentLogoIndex].transform.localScale = workingVector;
            curTimer -= Time.deltaTime;
            yield return null;
        }
		// Final state: only the current logo is visible, at normal scale.
		_notFirstTimerLogoTransition = true;
		logos [_currentLogoIndex].alpha = 1f;
		logos [_currentLogoIndex].transform.localScale = new Vector3 (1f, 1f, 1f);
		for (int i = 0; i < logos.Length;i++) {
			if (i != _currentLogoIndex) {
				logos [i	].alpha = 0f;
			}
		}
        yield return null;
    }
}
