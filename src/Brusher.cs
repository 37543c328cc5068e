/*
 * Holds one child's saved profile: a calendar of daily morning and evening brushing, unlocked
 * characters and stickers, dentist achievements and the selected avatar. Brush marks a session on
 * today's entry, which TodayProgress creates on demand, and then saves through Data.Instance.Save.
 * Progress totals count half a point per session.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class Brusher
{
	public 	string 			name 				= string.Empty;
	public 	string 			avatar 				= string.Empty;
	public 	string 			poseLabel 			= string.Empty;
	public 	int				avatarPose 			= -1;
	public 	DateTime		startDate;
	public	string			versionNumber;

	public 	List<CalendarEntry>			        calendar = new List<CalendarEntry>();
	public 	List<StickerUnlocked> 	            stickerUnlocks = new List<StickerUnlocked>();
	public 	List<CharacterUnlocks>              characterUnlocks = new List<CharacterUnlocks>();
	public	Character			                selectedCharacter;
	public	List<int> 					        bucketList		= new List<int>();
    public  List<Achievement>                   dentistRewards     = new List<Achievement>();
	public 	bool			                    wasSaved;
	public	bool			                    hasPromptedPurchased;
	public 	int				                    AppRateCounter;

	public void UnlockAllLegacyCharacters()
	{
		foreach (var character in Enum.GetValues(typeof(Character)))
		{
			// AddUnlockedCharacter skips characters that are already present, so existing unlocks
			// keep their own pose flags instead of being replaced by three true flags.
			AddUnlockedCharacter(new CharacterUnlocks((Character) character, new[] {true, true, true}));
		}
	}

    public void UnlockAllAvailableCharacters()
    {
        List<Character> unavailableCharacters = Utilities.GetUnavailableCharacters();
        foreach (var character in Enum.GetValues(typeof(Character)))
        {
            if (!unavailableCharacters.Contains((Character)character))
            {
                AddUnlockedCharacter(new CharacterUnlocks((Character)character, new[] { true, true, true }));
            }
        }
    }

    public bool AddUnlockedCharacter(CharacterUnlocks characterUnlocked)
    {
        if (characterUnlocks.Exists(unlock => (unlock.character == characterUnlocked.character)) == false)
        {
			characterUnlocks.Add(characterUnlocked);
			return true;
		}
		return false;
    }

	public void SetDefaultCharacterUnlock()
	{
		CharacterUnlocks mickey = new CharacterUnlocks(Character.MICKEY, new[] {true, true, true});
		AddUnlockedCharacter(mickey);
		CharacterUnlocks bb8 = new CharacterUnlocks(Character.BB8, new[] {true, true, true});
		AddUnlockedCharacter(bb8);
		CharacterUnlocks incredibles = new CharacterUnlocks(Character.INCREDIBLES, new[] {true, true, true});
		AddUnlockedCharacter(incredibles);

		// Random.Range with integer bounds excludes the upper bound, so the starting pose is 0, 1
		// or 2.
		SelectCharacter(Character.MICKEY, UnityEngine.Random.Range(0,3));
	}

	public void SelectCharacter(Character newCharacter, int pose)
	{
		selectedCharacter = newCharacter;
		avatar = Utilities.ToAvatarString(newCharacter);
		avatarPose = pose;
	}

    public bool IsCharacterUnlocked(string characterName)
    {
        // Any name containing "Nemo" is checked as Dory, so a Nemo avatar counts as unlocked once
        // Dory is unlocked.
        if (characterName.Contains("Nemo"))
        {
            characterName = "Dory";
        }
        CharacterUnlocks character = characterUnlocks.Find(unlock => Utilities.ToAvatarString(unlock.character).ToUpperInvariant().Equals(characterName.ToUpperInvariant()));
        if (character != null)
        {
            return true;
        }

        return false;
    }
  
	public void AddDentistAchievement(Achievement achievement)
	{
        //Make sure we don't already have received the same achievement the same day
        foreach(Achievement dentistAchieve in dentistRewards)
        {
            // Duplicates are judged by identifier and calendar day together, so the same
            // identifier on another day is added again.
            if((dentistAchieve.receivedDate.Date == achievement.receivedDate.Date) && (dentistAchieve.identifier == achievement.identifier))
            {
                return;
            }
        }

        dentistRewards.Add(achievement);
	}

	public void AddUnlockedSticker(StickerUnlocked stickerUnlocked)
	{
        stickerUnlocks.Add(stickerUnlocked);
	}

	public int CurrentDay
	{
		get 
		{
			return DateTime.Now.Subtract(startDate).Days;
		}
	}

    public void SortCalendarEntries()
    {
        calendar.Sort((CalendarEntry entryA, CalendarEntry entryB) => entryA.date.CompareTo(entryB.date));
    }

    public bool CheckIfDateExists(DateTime date)
	{
        return calendar.Exists(entry =>
            {
                // Equality includes the time of day, and entries created by TodayProgress carry
                // the moment they were created, so a midnight date matches only an entry stored at
                // exactly midnight.
                if (entry.date == date)
                {
                    return true;
                }
                return false;
            });
	}

	public CalendarEntry TodayProgress 
	{
		get 
		{
			if (calendar.Count > 0)
			{
				// Only the last entry is inspected, so the calendar must stay in date order for
				// today's entry to be found; SortCalendarEntries restores that order.
				CalendarEntry lastEntry = calendar[calendar.Count-1];
				if (lastEntry.date.Year == DateTime.Now.Year && lastEntry.date.Month == DateTime.Now.Month)
				{
					if (lastEntry.date.Day == DateTime.Now.Day)
					{
						return lastEntry;
					}
				}
			}

			// When no entry matches, a new one stamped with the current time is appended, so
			// merely reading this property can grow the calendar.
			CalendarEntry progressEntry = new CalendarEntry();
			progressEntry.date = DateTime.Now;
			calendar.Add(progressEntry);

			return progressEntry;
		}
	}

	public float TotalProgress
	{
		get 
		{
			float count = 0;

			// A day with both sessions adds 1 and a day with one session adds 0.5: entries [both,
			// morning only, none] total 1.5.
			foreach(CalendarEntry entry in calendar)
			{
				if (entry.morning && entry.evening)
				{
					count++;
				}
				else if (entry.morning || entry.evening)
				{
					count += 0.5f;
				}
			}

			return count;
		}
	}

	public float ProgressToDate(int which)
	{
		float count = 0;
		
		for (int i = 0; i < calendar.Count; i++)
		{
			// Sums entries at indices 0 through which, at 0.5 per session. A negative which gives
			// 0, and a which past the end covers the whole calendar.
			if (i <= which)
			{
				if (calendar[i].morning)
				{
					count += 0.5f;
				}
				if (calendar[i].evening)
				{
					count += 0.5f;
				}
			}
		}

		return count;
	}

	public void Brush()
	{
		// Before noon the morning slot is filled, and from noon on the evening slot. A second
		// brush in the same half of the day changes nothing but still saves.
		if (DateTime.Now.Hour < 12 && !TodayProgress.morning)
		{
			TodayProgress.morning = true;
			// The rating counter advances only while the rate popup has not yet been prompted.
			if (Data.Persistent.HasPromptedRatePopup == false)
			{
				AppRateCounter++;
			}
		}
		else if (DateTime.Now.Hour >= 12 && !TodayProgress.evening)
		{
			TodayProgress.evening = true;
			if (Data.Persistent.HasPromptedRatePopup == false)
			{
				AppRateCounter++;
			}
		}
        Data.Instance.Save(false);
	}
}
