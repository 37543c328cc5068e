/*
 * Runs the book shelf. Init sets up the cover flow, collects one BookObject per cover on first
 * use, initialises every book and enables the shelf camera, and Deinit reverses these steps. Taps
 * arrive through OnTap, and only the book on the focused cover responds. Unlocked books open and
 * raise OnBookSelected, while locked books show a single unlock prompt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BookSelectionManager : MonoBehaviour
{
	public Camera mainCamera;
	public CoverFlow coverFlow;
	public CoverFlowController coverFlowController;

	public event System.Action<BookObject> OnBookSelected;
	public event System.Action OnSelectionTransitionComplete;

	List<BookObject> _bookList = new List<BookObject>();

	public void Init ()
	{
		RegisterEventHandlers ();
		coverFlow.Init ();

		// The list is filled only once, and later Init calls reuse it.
		if (_bookList.Count == 0) {
			PopulateBookList ();
		}
		foreach (var book in _bookList) {
			book.Init ();
		}

		mainCamera.enabled = true;
	}

	public void Deinit ()
	{
		UnregisterEventHandlers ();
	
		foreach (var book in _bookList) {
			book.Deinit ();
		}

		mainCamera.enabled = false;
	}

	public void ShiftAlbums (int dir)
	{
		// A positive dir moves forward, a negative one moves back, and zero does nothing.
		if (dir > 0) {
			coverFlow.ShowNext ();
		} else if (dir < 0) {
			coverFlow.ShowPrevious ();
		}
	}

	void PopulateBookList ()
	{
		foreach (Transform t in coverFlow.covers) {
			Transform[] children = t.gameObject.GetComponentsInChildren<Transform> ();
			// Index 0 is the cover's own transform, so index 1 is its first descendant.
			BookObject book = children [1].gameObject.GetComponent<BookObject> ();
			_bookList.Add (book);
		}
	}

	public void TurnOffAnims ()
	{
		foreach (var book in _bookList) {
			book.GetComponent<Animation>().enabled = false;
		}
	}

	void OnTap (TapGesture gesture)
	{
		if (gesture.Selection == null) {
			return;
		}

		BookObject bookObject = gesture.Selection.GetComponent<BookObject> ();
		if (bookObject != null) {
			HandleOnBookSelected (bookObject);
		}
	}

	void HandleOnBookSelected (BookObject book)
	{
		Debug.Log ("Book " + book.id + " selected");
		Debug.Log ("IsCurrently Popping Up: " + Data.Runtime.isShowingPopup);
		// Books on covers that are not focused ignore taps.
		if (!book.isLocked && (book.transform.parent.gameObject == coverFlow.focusedItem)) {
			book.BookSelected ();
			coverFlow.FocusSelectedBook ();
			if (OnBookSelected != null) {
				OnBookSelected (book);
			}
			HandleOnSelectionTransitionComplete ();
		} else if (book.isLocked && (book.transform.parent.gameObject == coverFlow.focusedItem)) 
		{
			// The shared flag stops a second tap from stacking prompts until the close delay has
			// passed.
			if(!Data.Runtime.isShowingPopup)
			{
				Data.Runtime.isShowingPopup = true;
				Singleton<ButtonBar>.Instance.SetButtons (null,null,null);
				Singleton<PopUpLogic>.Instance.ShowSingle (Localization.instance.Get("GetBrushToUnlock"), Localization.instance.Get("Ok"), ()=>
				{
					//Terminate all book selections
					StopAllCoroutines ();
					AudioController.Play("Generic Click");
					Singleton<ButtonBar>.Instance.SetButtons ("Home",null,null);
					GuiManager.HidePanel (Singleton<PopUpLogic>.Instance.popPanel);
					// This starts after StopAllCoroutines, so it is not stopped by it, and the
					// flag clears 0.25 s after the prompt closes.
					StartCoroutine(HidingPopUp());
				});
			}
		}
	}

	//Temp block multiple show pop up messages
	IEnumerator HidingPopUp ()
	{
		yield return new WaitForSeconds (0.25f);
		Data.Runtime.isShowingPopup = false;
	}

	void HandleOnSelectionTransitionComplete ()
	{
		if (OnSelectionTransitionComplete != null) {
			OnSelectionTransitionComplete ();
		}
	}

	void RegisterEventHandlers ()
	{
	}

	void UnregisterEventHandlers ()
	{
	}
}
