using UnityEngine;
using System;

public class HeldFingersDetector : MonoBehaviour {

	/// <summary>
	/// This script counts how many fingers are currently being held down by the user,
	/// then checks how long those taps were held for. If they were held for a certain amount of time, then 
	/// it sends a message back that all fingers have been held for the specified amount of time.
	/// </summary>
	
	public  int requiredFingersCount; // How many fingers should be held down to look for
	public float holdTime; // How long the user should hold down the taps
    
	
	public event Action<int> OnFingersHeld; // Broadcast out if the correct number of fingers were held
	
	private enum State { LookingForFingers, WaitingForTimeOut } // The current state we are in
	private State _currentState;
	private int _fingerCount; // The number of fingers currently being pressed down
	
	// Use this for initialization
	void Awake () {
		_currentState = State.LookingForFingers;
	}
	
	// Update is called once per frame
	void Update () {
		//If a new finger has touched
		
		foreach( Touch finger in Input.touches )
		{
			switch (finger.phase)
			{
			   //If a new finger started contacting, this starts it
			   case TouchPhase.Began:
					TouchFound();
					break;
				//If a finger is no longer detected, this launches the lost function
				case TouchPhase.Canceled:
				case TouchPhase.Ended:
					TouchLost();
				break;
				default: break;
			}
			 
		}
		if( _fingerCount > Input.touchCount
          && Input.touchCount > 0  )
		{
			_fingerCount = Input.touchCount; //reset touchcount, finger tracking is fragile 
		}
			
	}
	
	void TouchFound ()
	{
		if(_currentState != State.LookingForFingers)
		{
			return;
		}
		_fingerCount++;
       
        
        if (_fingerCount >= requiredFingersCount )
		{
       
			// Start the timer, since we have the required number of fingers down
			StartTimer();
		}
	}
	
	void TouchLost()
	{
		_fingerCount = Mathf.Clamp(_fingerCount - 1,0,5);

		if (_currentState == State.WaitingForTimeOut)
		{
			CancelTimer();
		}
	}
	
	void StartTimer ()
	{
		_currentState = State.WaitingForTimeOut;
		Invoke("TimerComplete", holdTime);
	}
	
	void CancelTimer ()
	{
		_currentState = State.LookingForFingers;
		CancelInvoke("TimerComplete");
	}
	
	void TimerComplete ()
	{
		_currentState = State.LookingForFingers;
		if (Input.touchCount == requiredFingersCount) // Make sure the correct number of fingers are still being held
		{
			if (OnFingersHeld != null) // Broadcast a message out that the appropriate number of fingers have been held
			{
				OnFingersHeld(requiredFingersCount);
			}
		
		}
		
	}
}
