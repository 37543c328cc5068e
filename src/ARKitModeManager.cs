/*
 * Keeps one lazily created instance that records whether augmented-reality mode is enabled and
 * whether the current brusher owns a character that unlocks it. CheckForARKitModeUnlocked rescans
 * the current brusher's unlocks, and AttemptShowARKitModeUnlocked sends navigation through a
 * one-time unlock screen.
 */
using UnityEngine;

public class ARKitModeManager
{
	private static ARKitModeManager _instance;

	public bool IsEnabled { get { return HasUnlocked; } }
	public bool HasUnlocked = false;

	public static ARKitModeManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ARKitModeManager();
			}
			return _instance;
		}
	}

	public bool IsARKitCharacter(Character selectedCharacter)
	{
		switch (selectedCharacter)
		{
			case Character.BB8:
			case Character.REY:
			case Character.STORMTROOPER:
			case Character.KYLOREN:
			{
				return true;
			}
			default: 
			{
				return false;       
			}
		}
	}

	public void CheckForARKitModeUnlocked()
	{
		// Reset first so that a brusher with no qualifying character clears a result left by an
		// earlier brusher.
		HasUnlocked = false;
		foreach (CharacterUnlocks characterUnlock in Data.Runtime.currentBrusher.characterUnlocks)
		{
			if (IsARKitCharacter(characterUnlock.character))
			{
				HasUnlocked = true;
				break;
			}
		}
	}

	public void AttemptShowARKitModeUnlocked(string whereTo)
	{
		if (IsEnabled && !Data.Persistent.HasShownARKitModeUnlocked)
		{
			Data.Persistent.HasShownARKitModeUnlocked = true;
			Transition.says.Go(AppStates.ARKitModeUnlocked, -1, 0f);
		}
		else
		{
			Transition.says.Go(whereTo, -1, 0f);
		}
	}
}
