// Stand-in for the Swrve analytics wrapper (ALVOVIA.Platforms.SwrveManager): writes its init and every event it is given with Debug.Log and keeps the events in a public list; it ships its SwrveManager prefab in Resources as the plug-in does.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ALVOVIA.Platforms.SwrveManager
{
	/// <summary>One logged event: "generic" with the game's payload, or "timing" with its seconds under "time".</summary>
	public class SwrveEvent
	{
		public string Kind, Name;
		public Dictionary<string, object> Payload = new Dictionary<string, object>();
		public override string ToString() { return Kind + " " + Name + " {" + string.Join(", ", Payload.Select(p => p.Key + "=" + p.Value)) + "}"; }
	}

	public class SwrveManager : MonoBehaviour
	{
		/// <summary>Every event logged since the start, oldest first.</summary>
		public static readonly List<SwrveEvent> Events = new List<SwrveEvent>();
		static SwrveManager current;
		public int AppId { get; private set; }
		public string ApiKey { get; private set; }

		/// <summary>The live manager; while there is none, the plug-in's prefab is there to be loaded from Resources as "SwrveManager".</summary>
		public static SwrveManager instance { get { if (current == null) ShipPrefab(); return current; } }

		static void ShipPrefab()
		{
			Object o;
			if (Resources.Registered.TryGetValue("SwrveManager", out o) && o != null) return;
			bool was = Engine.creatingAssets; Engine.creatingAssets = true;
			var prefab = new GameObject("SwrveManager");
			prefab.AddComponent<SwrveManager>();
			Engine.creatingAssets = was;
			Resources.Registered["SwrveManager"] = prefab;
		}

		void Awake() { current = this; }
		void OnDestroy() { if (current == this) current = null; }

		public void InitWithAnalyticsKeySecret(int appId, string apiKey)
		{
			AppId = appId; ApiKey = apiKey;
			Debug.Log("Swrve init: app " + appId + ", key " + apiKey);
		}

		public void LogGenericAction(string name, Dictionary<string, object> payload)
		{
			Add(new SwrveEvent { Kind = "generic", Name = name, Payload = new Dictionary<string, object>(payload ?? new Dictionary<string, object>()) });
		}

		public void LogTimingAction(Analytics.TimingAnalytics timing)
		{
			Add(new SwrveEvent { Kind = "timing", Name = timing.Name, Payload = { { "time", timing.Seconds } } });
		}

		static void Add(SwrveEvent e) { Events.Add(e); Debug.Log("Swrve event: " + e); }
	}
}

namespace ALVOVIA.Platforms.SwrveManager.Analytics
{
	public class TimingAnalytics
	{
		public readonly int Seconds;
		public readonly string Name;
		public TimingAnalytics(int seconds, string name) { Seconds = seconds; Name = name; }
	}
}
