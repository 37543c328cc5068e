// Stand-in for Vuforia: an object tracker whose data set names its trackables (a text resource, one name a line) and whose trackables are found when the host scans a marker name.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vuforia
{
	/// <summary>The AR camera: Vuforia counts as initialized once one has started.</summary>
	public class VuforiaBehaviour : MonoBehaviour
	{
		internal bool running;
		void Start() { running = true; VuforiaARController.Instance.Initialized(); }
		void OnDestroy() { running = false; }
	}

	public class VuforiaARController
	{
		public static readonly VuforiaARController Instance = new VuforiaARController();
		readonly List<Action> callbacks = new List<Action>();

		internal static bool CameraOn { get { return Resources.FindObjectsOfTypeAll<VuforiaBehaviour>().Any(v => v.running && v.isActiveAndEnabled); } }

		public void RegisterVuforiaInitializedCallback(Action callback)
		{
			if (Resources.FindObjectsOfTypeAll<VuforiaBehaviour>().Any(v => v.running)) callback();
			else callbacks.Add(callback);
		}

		internal void Initialized()
		{
			var list = callbacks.ToList(); callbacks.Clear();
			foreach (var c in list)
			{
				var owner = c.Target as UnityEngine.Object;
				if ((object)owner == null || owner != null) c();
			}
		}
	}

	public class TrackerManager
	{
		public static readonly TrackerManager Instance = new TrackerManager();
		readonly ObjectTracker objectTracker = new ObjectTracker();
		readonly StateManager stateManager = new StateManager();
		public T GetTracker<T>() where T : class { return objectTracker as T; }
		public StateManager GetStateManager() { return stateManager; }
	}

	public class ObjectTracker
	{
		public bool IsActive { get; private set; }
		public DataSet CreateDataSet() { return new DataSet(); }
		public bool Start() { IsActive = true; return true; }
		public void Stop() { IsActive = false; }

		/// <summary>Makes one object with a TrackableBehaviour for each trackable of the loaded data set.</summary>
		public bool ActivateDataSet(DataSet dataSet)
		{
			if (dataSet == null || dataSet.names == null) return false;
			foreach (string n in dataSet.names) new GameObject(n).AddComponent<TrackableBehaviour>().TrackableName = n;
			return true;
		}
	}

	public class DataSet
	{
		internal List<string> names;
		/// <summary>Reads the trackable names, one a line, from the text resource of that name (src/Resources/NAME.txt).</summary>
		public bool Load(string name)
		{
			var text = Resources.Load<TextAsset>(name);
			if (text == null) return false;
			names = text.text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToList();
			return true;
		}
	}

	public class StateManager
	{
		/// <summary>Every trackable behaviour in the scene, active or not.</summary>
		public IEnumerable<TrackableBehaviour> GetTrackableBehaviours() { return Resources.FindObjectsOfTypeAll<TrackableBehaviour>(); }
	}

	public interface ITrackableEventHandler
	{
		void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
	}

	public class TrackableBehaviour : MonoBehaviour
	{
		public enum Status { NOT_FOUND, UNKNOWN, UNDEFINED, DETECTED, TRACKED, EXTENDED_TRACKED }
		readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
		public string TrackableName { get; internal set; }
		public Status CurrentStatus { get; private set; }

		public void RegisterTrackableEventHandler(ITrackableEventHandler handler) { if (!handlers.Contains(handler)) handlers.Add(handler); }
		public bool UnregisterTrackableEventHandler(ITrackableEventHandler handler) { return handlers.Remove(handler); }

		internal void SetStatus(Status status)
		{
			Status previous = CurrentStatus;
			CurrentStatus = status;
			foreach (var h in handlers.ToList())
				if (!(h is UnityEngine.Object) || (UnityEngine.Object)h != null) h.OnTrackableStateChanged(previous, status);
		}
	}

	/// <summary>Hides a trackable's own mesh in the player; nothing is drawn here.</summary>
	public class TurnOffBehaviour : MonoBehaviour { }

	/// <summary>The sample's camera settings component.</summary>
	public class CameraSettings : MonoBehaviour
	{
		public bool Autofocus { get; private set; }
		public void SwitchAutofocus(bool on) { Autofocus = on; }
	}

	/// <summary>The host's side: pointing the camera at a marker.</summary>
	public static class VuforiaHost
	{
		/// <summary>The trackable of that name is found and every other is lost; each registered handler hears of it. False when the tracker or camera is off or no trackable has the name.</summary>
		public static bool Scan(string markerName)
		{
			if (!TrackerManager.Instance.GetTracker<ObjectTracker>().IsActive || !VuforiaARController.CameraOn) return false;
			bool found = false;
			foreach (var tb in TrackerManager.Instance.GetStateManager().GetTrackableBehaviours().ToList())
			{
				bool hit = tb.TrackableName == markerName;
				found |= hit;
				tb.SetStatus(hit ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND);
			}
			return found;
		}
	}
}
