/*
 * Drives a page-turn Animation on PageTurn and reports it through static events. TurnPage rewinds
 * the clip, raises OnBeginPageTurn and starts the forward or back clip frozen at speed 0.
 * WaitToTurnPage unfreezes it at speed 2 after half a second, and ResetAnimation then polls until
 * the clip reaches either end, rewinds and refreezes it, and raises OnPageTurnComplete and the
 * caller's callback. Swipes become page turns unless hijackSwipe is set, in which case OnSwipeNext
 * or OnSwipeBack is raised instead. Init must run before any turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Ui3dBookAnimationController : MonoBehaviour 
{
	#region DELEGATES & EVENTS

	/// <summary>
	/// Static, so every subscriber hears turns from every instance; the int is the direction passed
	/// to TurnPage.
	/// </summary>
	public static event Action<int> OnBeginPageTurn;
	public static event Action<PageState> OnPageTurnComplete;

	public static event Action OnSwipeBack;
	public static event Action OnSwipeNext;

	#endregion

	#region PROPERTIES

	public bool hijackSwipe
	{
		get { return _hijackSwipe; }
		set { _hijackSwipe = value; }
	}

	#endregion

	#region PRIVATE MEMBERS

	public PageState pageState = PageState.PageReset;
	private string _forwardsAnimationName  = "page_forward";
	private string _backwardsAnimationName = "page_back";

	#endregion

	#region UNITY MONOBEHAVIORS

	public enum Orientation 
	{
		Horizontal,
		Vertical
	}
	
	public enum PageState 
	{
		PageTurned,
		PageReset
	}

	#endregion

	#region PUBLIC METHODS

	public void Init()
	{
		// TurnPage and the debug GUI dereference _pageTurnState, so Init must run before them.
		_pageTurnState = PageTurn.GetComponent<Animation>()[_forwardsAnimationName];
		_isPlaying = false;
		_direction = 1;
		_hijackSwipe = false;
	}

	public void Deinit()
	{
		StopAllCoroutines();
		Stop();
	}

	public void TurnPage(int direction, Action onComplete = null)
	{
		// _isPlaying is set only once ResetAnimation starts, about 0.6 seconds in, so a call
		// before then restarts the turn from the beginning.
		if(_isPlaying)
		{
			return;
		}

		StopAllCoroutines();
		PageTurn.Stop();
		_pageTurnState.normalizedTime = 0f;
		_pageTurnState.speed = 0f;

		_direction = direction;
		if(OnBeginPageTurn != null)
		{
			OnBeginPageTurn(direction);
		}

		//Animation preparation.
		if(direction > 0)
		{
			PageTurn.Play(_forwardsAnimationName);
			_pageTurnState = PageTurn.GetComponent<Animation>()[_forwardsAnimationName];
		}
		else
		{
			PageTurn.Play(_backwardsAnimationName);
			_pageTurnState = PageTurn.GetComponent<Animation>()[_backwardsAnimationName];
		}

		StartCoroutine(WaitToTurnPage(onComplete));
	}

	public void Stop()
	{
		// Only books without a cover_open clip are rewound to the start of the forward clip.
		if(PageTurn.GetComponent<Animation>()["cover_open"] == null)
		{
			ResetAnimations(_forwardsAnimationName);
		}
	}

	#endregion

	#region PRIVATE METHODS

	private void ResetAnimations(string aname)
	{
		if(PageTurn.GetComponent<Animation>()[aname] == null)
		{
			return;
		}

		_pageTurnState = PageTurn.GetComponent<Animation>()[aname];
		_pageTurnState.speed = 0f;
		PageTurn.Play(aname);
		_pageTurnState.normalizedTime = 0f;

		// Coroutines cannot start on an inactive GameObject, so the one-frame delayed Stop is
		// skipped there.
		if(gameObject.activeSelf)
		{
			StartCoroutine(StopWait(aname));
		}
	}

	private IEnumerator StopWait(string aname)
	{
		yield return null;
		PageTurn.Stop();
	}

	private void OnSwipe(SwipeGesture gesture)
	{
		// Along the book's orientation a left (or up) swipe turns forward, a right (or down) swipe back; with the swipe
		// hijacked the owner turns the page itself.
		int direction = orientation == Orientation.Horizontal
			? (gesture.Direction == FingerGestures.SwipeDirection.Left ? 1 : gesture.Direction == FingerGestures.SwipeDirection.Right ? -1 : 0)
			: (gesture.Direction == FingerGestures.SwipeDirection.Up ? 1 : gesture.Direction == FingerGestures.SwipeDirection.Down ? -1 : 0);
		// Swipes across the book's axis give 0 and are ignored.
		if(direction == 0)
		{
			return;
		}
		if(!_hijackSwipe)
		{
			TurnPage(direction);
		}
		else if(direction > 0 && OnSwipeNext != null)
		{
			OnSwipeNext();
		}
		else if(direction < 0 && OnSwipeBack != null)
		{
			OnSwipeBack();
		}
	}


	private IEnumerator ResetAnimation(float delay = 0f, Action onComplete = null)
	{
		yield return new WaitForSeconds(delay);
		
		while(true)
		{
			_isPlaying = true;
			// Keeps waiting while normalizedTime lies strictly between 0 and 1; a clip running
			// forward at speed 2 ends once it reaches 1.
			if(!(_pageTurnState.normalizedTime <= 0f || _pageTurnState.normalizedTime >= 1f))
			{
				yield return null;
			}
			else
			{
				// The speed still set when an end is reached decides the result: positive means
				// PageTurned, zero or negative means PageReset.
				if (_pageTurnState.speed > 0f)
				{
					pageState = PageState.PageTurned;
				}
				else
				{
					pageState = PageState.PageReset;
				}

				if(_direction > 0)
				{
					_pageTurnState = PageTurn.GetComponent<Animation>()[_forwardsAnimationName];
				}
				else
				{
					_pageTurnState = PageTurn.GetComponent<Animation>()[_backwardsAnimationName];
				}

				// Leaves the clip for the current direction playing but frozen at its first frame,
				// ready for the next TurnPage.
				_pageTurnState.normalizedTime = 0f;
				_pageTurnState.speed = 0f;

				//Stop animation.
				if(_direction > 0)
				{
					PageTurn.Play(_forwardsAnimationName);
				}
				else
				{
					PageTurn.Play(_backwardsAnimationName);
				}

				// Cleared before the events fire, so TurnPage calls made from a handler are not
				// ignored.
				_isPlaying = false;
				
				if(OnPageTurnComplete != null)
				{
					OnPageTurnComplete(pageState);
				}

				if(onComplete != null)
				{
					onComplete();
				}

				yield break;
			}
			yield return null;
		}
	}

	private void PageTurnReset(Action onComplete = null)
	{
		if(onComplete != null)
		{
			onComplete();
		}
	}

	private IEnumerator WaitToTurnPage(Action onComplete = null)
	{
		yield return new WaitForSeconds(0.5f);
		// Unfreezes the clip at double speed; ResetAnimation starts 0.1 seconds later and watches
		// for the end.
		_pageTurnState.speed = 2f;
		StartCoroutine(ResetAnimation(0.1f, ()=>{PageTurnReset(onComplete);}));

		yield return null; 
	}

	#endregion

	#region MONOBEHAVIOURS
	
	public Animation PageTurn;
	#endregion
	
	
	#region DEBUG
	
	public bool EnableDebug;
	
	private float	 _userInputDelta;
	private bool 	 _isPlaying;
	private bool	 _hijackSwipe;
	private Vector3  _userInput;
	
	private AnimationState _pageTurnState;
	private AnimationClip  _pageTurnClip;
	private int 		   _direction;
	
	public Orientation orientation;
	
	private void OnGUI()
	{
		if(!EnableDebug)
			return;
		
		if(GUI.Button(new Rect(Screen.width /2 - 50, Screen.height - 50, 100, 50), "Play"))
		{
			TurnPage(1);
		}
		
		if(GUI.Button(new Rect(Screen.width /2 - 100, Screen.height - 50, 50, 50), "+"))
		{
			_pageTurnState.normalizedTime += 0.1f;
		}
		
		if(GUI.Button(new Rect(Screen.width /2 + 50, Screen.height - 50, 50, 50), "-"))
		{
			_pageTurnState.normalizedTime -= 0.1f;
		}
		
		GUI.Box(new Rect(Screen.width /2 - 60, 0, 120, 30), "Nml Time: " + _pageTurnState.normalizedTime);
		GUI.Box(new Rect(Screen.width /2 + 60, 0, 120, 30), "Anm Speed: " + _pageTurnState.speed);
	}

	#endregion
}
