// Stand-in for UnityEngine's Animation, AnimationState, AnimationClip, AnimationEvent, AnimationCurve, QueueMode and Animator: clips play for their length in simulated time and send their events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	/// <summary>A clip is only a name, a length in seconds and its events (the scene or the host sets them).</summary>
	public class AnimationClip : Object
	{
		public float length = 1f;
		internal readonly List<AnimationEvent> eventList = new List<AnimationEvent>();
		public AnimationEvent[] events { get { return eventList.ToArray(); } }
		public void AddEvent(AnimationEvent evt) { eventList.Add(evt); eventList.Sort((a, b) => a.time.CompareTo(b.time)); }
	}

	/// <summary>A message the clip sends to its object's behaviours when its time is reached.</summary>
	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	/// <summary>A serialized curve field; nothing in the game evaluates it.</summary>
	[Serializable]
	public class AnimationCurve { }

	/// <summary>The playing state of one clip: its time advances by speed while it plays; a clip that reaches its end stops and rewinds, as Unity's default wrap mode does.</summary>
	public class AnimationState
	{
		internal readonly Animation owner;
		internal float timeValue, speedValue = 1f;
		internal bool playing;
		internal AnimationState(Animation owner, string name, AnimationClip clip) { this.owner = owner; this.name = name; this.clip = clip; }
		public string name { get; private set; }
		public AnimationClip clip { get; private set; }
		public float length { get { return clip == null ? 0f : clip.length; } }
		public float time { get { owner.Sync(); return timeValue; } set { owner.Sync(); timeValue = value; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
		public float speed { get { return speedValue; } set { owner.Sync(); speedValue = value; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		/// <summary>The default clip, played by Play().</summary>
		public AnimationClip clip;
		[SerializeField] List<AnimationClip> clips = new List<AnimationClip>();
		readonly List<AnimationState> states = new List<AnimationState>();
		readonly List<string> queue = new List<string>();
		float synced;

		/// <summary>Adds a clip under a name, as the scene's animation list would hold it.</summary>
		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) return;
			var named = clip.name == newName ? clip : new AnimationClip { name = newName, length = clip.length };
			if (named != clip) named.eventList.AddRange(clip.eventList);
			clips.Add(named);
		}

		List<AnimationState> States
		{
			get
			{
				foreach (var c in clips.Concat(new[] { clip }))
					if (c != null && !states.Any(s => s.name == c.name)) states.Add(new AnimationState(this, c.name, c));
				return states;
			}
		}

		public AnimationState this[string name] { get { return States.FirstOrDefault(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return States.ToList().GetEnumerator(); }

		public bool isPlaying { get { Sync(); return states.Any(s => s.playing); } }

		public bool Play() { return clip != null && Play(clip.name); }
		/// <summary>Plays the named clip from its current time and stops the others.</summary>
		public bool Play(string animation)
		{
			Sync();
			var state = this[animation];
			if (state == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			foreach (var s in states) if (s != state && s.playing) { s.playing = false; s.timeValue = 0f; }
			state.playing = true;
			return true;
		}
		/// <summary>Plays the named clip once every other clip has finished.</summary>
		public void PlayQueued(string animation) { PlayQueued(animation, QueueMode.CompleteOthers); }
		public void PlayQueued(string animation, QueueMode mode)
		{
			Sync();
			if (mode == QueueMode.PlayNow || !states.Any(s => s.playing)) { if (this[animation] != null) this[animation].timeValue = 0f; Play(animation); }
			else queue.Add(animation);
		}
		public void Stop()
		{
			Sync();
			queue.Clear();
			foreach (var s in states) { s.playing = false; s.timeValue = 0f; }
		}
		public void Rewind() { Sync(); foreach (var s in States) s.timeValue = 0f; }

		// Time passes for the clips only while the component is enabled and its object active.
		void OnEnable() { synced = Time.time; }
		void OnDisable() { Advance(Time.time - synced); synced = Time.time; }

		internal void Sync()
		{
			float dt = Time.time - synced;
			synced = Time.time;
			if (enabledValue && gameObject != null && gameObject.activeInHierarchy && !destroyed) Advance(dt);
		}

		void Advance(float dt)
		{
			while (dt > 0f)
			{
				var playing = states.Where(s => s.playing).ToList();
				if (playing.Count == 0)
				{
					if (queue.Count == 0) return;
					string next = queue[0]; queue.RemoveAt(0);
					var q = this[next];
					if (q != null) { q.timeValue = 0f; q.playing = true; }
					continue;
				}
				float step = dt;
				foreach (var s in playing)
				{
					// A step ends at the clip's end or at its next event, when playing forwards.
					var next = s.speedValue > 0f && s.clip != null ? s.clip.eventList.FirstOrDefault(e => e.time > s.timeValue + 1e-5f) : null;
					if (next != null) step = Math.Min(step, (next.time - s.timeValue) / s.speedValue);
					if (s.speedValue > 0f) step = Math.Min(step, Math.Max(0f, s.length - s.timeValue) / s.speedValue);
					else if (s.speedValue < 0f) step = Math.Min(step, Math.Max(0f, s.timeValue) / -s.speedValue);
				}
				var reached = new List<AnimationEvent>();
				foreach (var s in playing)
				{
					float from = s.timeValue;
					s.timeValue += s.speedValue * step;
					if (s.speedValue > 0f && s.clip != null) reached.AddRange(s.clip.eventList.Where(e => e.time > from + 1e-5f && e.time <= s.timeValue + 1e-5f));
					bool ended = (s.speedValue > 0f && s.timeValue >= s.length - 1e-5f) || (s.speedValue < 0f && s.timeValue <= 1e-5f);
					if (ended) { s.playing = false; s.timeValue = 0f; }
				}
				dt -= step;
				foreach (var e in reached) gameObject.SendMessage(e.functionName, null, SendMessageOptions.RequireReceiver);
				if (step <= 0f && !playing.Any(s => !s.playing)) break;
			}
		}
	}

	public struct AnimatorStateInfo
	{
		internal string stateName;
		/// <summary>True for the state's name, with or without its layer ("Base Layer.Idle").</summary>
		public bool IsName(string name) { return stateName != null && (name == stateName || name.EndsWith("." + stateName)); }
	}

	/// <summary>Keeps the state it was told to play and the triggers it was set; it has no state machine of its own.</summary>
	public class Animator : Behaviour
	{
		string current;
		internal readonly HashSet<string> triggers = new HashSet<string>();
		public void Play(string stateName) { current = stateName; }
		public void SetTrigger(string name) { triggers.Add(name); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { stateName = current }; }
	}
}
