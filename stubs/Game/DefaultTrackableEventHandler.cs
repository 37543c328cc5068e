// Stand-in for Vuforia's sample DefaultTrackableEventHandler, with the members the project added (the character and trackable name AugmentedRealityManager gives it, and IsFound).
using UnityEngine;
using Vuforia;

/// <summary>Registers with its object's trackable; IsFound is true while that trackable is detected or tracked.</summary>
public class DefaultTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
	public Character Character;
	public string TrackableName;
	public bool IsFound;

	protected TrackableBehaviour mTrackableBehaviour;

	protected virtual void Start()
	{
		mTrackableBehaviour = GetComponent<TrackableBehaviour>();
		if (mTrackableBehaviour)
			mTrackableBehaviour.RegisterTrackableEventHandler(this);
	}

	public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
	{
		IsFound = newStatus == TrackableBehaviour.Status.DETECTED || newStatus == TrackableBehaviour.Status.TRACKED || newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED;
	}
}
