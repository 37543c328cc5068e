/*
 * Initializes coverFlow on start and maps horizontal swipes to paging. A swipe counts only if it
 * starts on an object that has a BookObject or is named "Cover".
 */
using UnityEngine;

public class CoverFlowController : MonoBehaviour 
{	
	public CoverFlow coverFlow;   
	public UIScrollBar scrollBar;
		
	void Start() 
	{
        coverFlow.Init();
    }

	void OnSwipe(SwipeGesture gesture)
	{
        if (gesture.Selection == null)
            return;

		var bookObject = gesture.Selection.GetComponent<BookObject>();
		if (bookObject == null && gesture.Selection.name != "Cover")
			return;

		// A right swipe pages back and a left swipe pages forward; up and down swipes are ignored.
		switch (gesture.Direction)
		{
			case FingerGestures.SwipeDirection.Right:
				coverFlow.ShowPrevious();
				break;
			case FingerGestures.SwipeDirection.Left:
				coverFlow.ShowNext();
				break;
		}        	
	}
}
