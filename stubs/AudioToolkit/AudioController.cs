// Stand-in for the Audio Toolkit's AudioController and AudioObject: records which items play, by name and category, for their length in simulated time.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>What the stand-in knows of an audio item; the host or the game fills AudioController.Items.</summary>
public class AudioItem
{
	public string Category = "";
	public bool Loop;
	public float Length = 1f;
}

/// <summary>One playing item.</summary>
public class AudioObject
{
	public string audioID { get; internal set; }
	public string category { get; internal set; }
	internal float endTime;
	internal float pausedLeft = -1f;
	internal bool IsPaused() { return pausedLeft >= 0f; }
	public void DestroyAudioObject() { AudioController.playing.Remove(this); }
	public override string ToString() { return audioID + " (" + category + ")"; }
}

public static class AudioController
{
	/// <summary>Item name to category, loop and length. An item not here has no category and plays once for AudioItem's default length.</summary>
	public static readonly Dictionary<string, AudioItem> Items = new Dictionary<string, AudioItem>();
	/// <summary>Every item the game asked to play, in order.</summary>
	public static readonly List<string> PlayedLog = new List<string>();
	internal static readonly List<AudioObject> playing = new List<AudioObject>();
	static AudioObject music;

	static AudioItem ItemOf(string name) { AudioItem i; return name != null && Items.TryGetValue(name, out i) ? i : new AudioItem(); }

	/// <summary>The items playing now (a paused one too when asked), oldest first.</summary>
	public static AudioObject[] GetPlayingAudioObjects(bool includePausedAudio = false)
	{
		playing.RemoveAll(o => !o.IsPaused() && Time.time >= o.endTime);
		return playing.Where(o => includePausedAudio || !o.IsPaused()).ToArray();
	}
	public static AudioObject[] GetPlayingAudioObjectsInCategory(string category, bool includePausedAudio = false)
	{
		return GetPlayingAudioObjects(includePausedAudio).Where(o => o.category == category).ToArray();
	}

	public static AudioObject Play(string audioID) { return Play(audioID, (Transform)null); }
	public static AudioObject Play(string audioID, Transform parentObj)
	{
		if (string.IsNullOrEmpty(audioID)) return null;
		AudioItem item = ItemOf(audioID);
		var o = new AudioObject { audioID = audioID, category = item.Category, endTime = item.Loop ? float.PositiveInfinity : Time.time + item.Length };
		playing.Add(o);
		PlayedLog.Add(audioID);
		return o;
	}

	public static bool IsPlaying(string audioID) { return GetPlayingAudioObjects(true).Any(o => o.audioID == audioID); }

	public static void Stop(string audioID) { Stop(audioID, 0f); }
	/// <summary>Stops the item, after a fade-out of the given seconds.</summary>
	public static void Stop(string audioID, float fadeOut)
	{
		foreach (var o in GetPlayingAudioObjects(true).Where(o => o.audioID == audioID)) StopObject(o, fadeOut);
	}
	static void StopObject(AudioObject o, float fadeOut)
	{
		if (fadeOut <= 0f || o.IsPaused()) { playing.Remove(o); return; }
		o.endTime = Mathf.Min(o.endTime, Time.time + fadeOut);
	}
	public static void StopAll() { playing.Clear(); music = null; }

	public static AudioObject PlayMusic(string audioID)
	{
		StopMusic();
		music = Play(audioID);
		if (music != null) music.endTime = float.PositiveInfinity;
		return music;
	}
	public static void StopMusic() { if (music != null) StopObject(music, 0f); music = null; }

	public static void PauseCategory(string category, float fadeOut = 0f)
	{
		foreach (var o in GetPlayingAudioObjectsInCategory(category)) o.pausedLeft = o.endTime - Time.time;
	}
	public static void UnpauseCategory(string category, float fadeIn = 0f)
	{
		foreach (var o in GetPlayingAudioObjectsInCategory(category, true).Where(o => o.IsPaused())) { o.endTime = Time.time + o.pausedLeft; o.pausedLeft = -1f; }
	}
}
