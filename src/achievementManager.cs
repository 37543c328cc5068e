/*
 * Keeps the catalog of achievements for the current brusher and decides when each is earned.
 * BuildAchievementList creates localized entries in a fixed order: time-based ones with
 * identifiers below 100, random daily ones from 100 to 199, and dentist rewards from 200.
 * RegisterAchievements copies the brusher's saved sticker unlocks onto that list.
 * CheckDaysAchievement awards new entries for a given day, and ReCalculateRewards rechecks every
 * entry against total progress, adding or removing unlocks. The calendar lookups read receivedDate
 * from the list and from the brusher's dentist rewards. Saved unlocks address entries by list
 * position, so the list order is part of the stored data.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class AchievementManager : Singleton<AchievementManager>
{
    public List<Achievement> coreList;
    public bool doneRecalc = false;

    /// <summary>
    /// Last entry awarded by CheckDaysAchievement or GiveDentistAchievement; read through
    /// LatestAchievement.
    /// </summary>
    private Achievement latestAchievement;

    /// <summary>
    /// Date that random daily achievements compare their unlock day against. It starts as today and
    /// is moved to the latest counted calendar day by each CheckDaysAchievement.
    /// </summary>
    private DateTime _disDayChecker;
    /// <summary>
    /// Language the list was last built for. It starts null, so the first Update with a language
    /// set rebuilds the list.
    /// </summary>
    private string _currentLanguage;

    private void Awake()
    {
        RegisterSingleton(this);
        // Set before building so AchieveAtRandom has a date to compare against even before any day
        // is checked.
        _disDayChecker = DateTime.Today;
        BuildAchievementList();
    }

    /// <summary>
    /// Polls each frame for a language change. Rebuilding makes new entry objects with hasAchieved
    /// cleared, so RegisterAchievements must follow to restore unlocks from the brusher's saved
    /// stickers.
    /// </summary>
    private void Update()
    {
        if (_currentLanguage != Localization.instance.currentLanguage)
        {
            _currentLanguage = Localization.instance.currentLanguage;
            BuildAchievementList();
            RegisterAchievements();
        }
    }

    /// <summary>
    /// Replaces coreList with new entries whose names and descriptions come from the current
    /// language. RegisterAchievements uses a saved achieveIndex as a list position, so inserting or
    /// reordering entries would attach saved stickers to different achievements.
    /// </summary>
    public void BuildAchievementList()
    {
        coreList = new List<Achievement>();

        #region Time Based
        // Identifier 1 sits at position 0 and identifier 6 at position 1, so identifiers are not
        // positions; GetIndexByID maps one to the other.
        AchieveAtTime newAchieve = new AchieveAtTime();
        newAchieve.name = Localization.instance.Get("BrushedOnceName");
        newAchieve.identifier = 1;
        newAchieve.spriteName = "Thumbs";
        newAchieve.rewardImage = string.Empty;
        newAchieve.description = Localization.instance.Get("BrushedOnceDescription");
        // dayToDisplay truncates this to 0, so ReCalculateRewards counts it as earned at any
        // non-negative total progress, while CheckDaysAchievement needs 0.5.
        newAchieve.progressToUnlock = 0.5f;
        newAchieve.shouldResetDate = true;
        coreList.Add(newAchieve);

        newAchieve = new AchieveAtTime();
        newAchieve.name = Localization.instance.Get("BrushedTwoWeeksName");
        newAchieve.identifier = 6;
        newAchieve.spriteName = "Ribbon";
        newAchieve.description = Localization.instance.Get("BrushedTwoWeeksDescription");
        newAchieve.rewardImage = string.Empty;
        newAchieve.progressToUnlock = 14;
        coreList.Add(newAchieve);

        newAchieve = new AchieveAtTime();
        newAchieve.name = Localization.instance.Get("BrushedOneWeekName");
        newAchieve.identifier = 2;
        newAchieve.spriteName = "Ribbon";
        newAchieve.description = Localization.instance.Get("BrushedOneWeekDescription");
        newAchieve.rewardImage = string.Empty;
        newAchieve.progressToUnlock = 7;
        coreList.Add(newAchieve);

        newAchieve = new AchieveAtTime();
        newAchieve.name = Localization.instance.Get("BrushedThreeWeekName");
        newAchieve.identifier = 3;
        newAchieve.spriteName = "Ribbon";
        newAchieve.description = Localization.instance.Get("BrushedThreeWeekDescription");
        newAchieve.rewardImage = string.Empty;
        newAchieve.progressToUnlock = 21;
        coreList.Add(newAchieve);

        newAchieve = new AchieveAtTime();
        newAchieve.name = Localization.instance.Get("BrushedFiftyName");
        newAchieve.identifier = 4;
        newAchieve.spriteName = "Ribbon";
        newAchieve.description = Localization.instance.Get("BrushedFiftyDescription");
        newAchieve.rewardImage = string.Empty;
        newAchieve.progressToUnlock = 50;
        coreList.Add(newAchieve);

        newAchieve = new AchieveAtTime();
        newAchieve.name = Localization.instance.Get("BrushedOneHundredName");
        newAchieve.identifier = 5;
        newAchieve.spriteName = "Ribbon";
        newAchieve.description = Localization.instance.Get("BrushedOneHundredDescription");
        newAchieve.rewardImage = string.Empty;
        newAchieve.progressToUnlock = 100;
        coreList.Add(newAchieve);
        #endregion

        #region RandomDaily Achievements
        // Random daily entries start at days 2, 9, 16, 23 and 30, seven days apart; each check
        // adds a fresh 0 to 4 day offset.
        AchieveAtRandom newAchieveRand = new AchieveAtRandom();
        newAchieveRand.name = Localization.instance.Get("RandAchieve01Name");
        newAchieveRand.identifier = 103;
        newAchieveRand.spriteName = "Lightning";
        newAchieveRand.rewardImage = string.Empty;
        newAchieveRand.description = Localization.instance.Get("RandAchieve01Description");
        newAchieveRand.fromDay = 2;
        coreList.Add(newAchieveRand);

        newAchieveRand = new AchieveAtRandom();
        newAchieveRand.name = Localization.instance.Get("RandAchieve02Name");
        newAchieveRand.identifier = 104;
        newAchieveRand.spriteName = "Lightning";
        newAchieveRand.rewardImage = string.Empty;
        newAchieveRand.description = Localization.instance.Get("RandAchieve02Description");
        newAchieveRand.fromDay = 9;
        coreList.Add(newAchieveRand);

        newAchieveRand = new AchieveAtRandom();
        newAchieveRand.name = Localization.instance.Get("RandAchieve03Name");
        newAchieveRand.identifier = 105;
        newAchieveRand.spriteName = "Lightning";
        newAchieveRand.rewardImage = string.Empty;
        newAchieveRand.description = Localization.instance.Get("RandAchieve03Description");
        newAchieveRand.fromDay = 16;
        coreList.Add(newAchieveRand);

        newAchieveRand = new AchieveAtRandom();
        newAchieveRand.name = Localization.instance.Get("RandAchieve04Name");
        newAchieveRand.identifier = 106;
        newAchieveRand.spriteName = "Lightning";
        newAchieveRand.rewardImage = string.Empty;
        newAchieveRand.description = Localization.instance.Get("RandAchieve04Description");
        newAchieveRand.fromDay = 23;
        coreList.Add(newAchieveRand);

        newAchieveRand = new AchieveAtRandom();
        newAchieveRand.name = Localization.instance.Get("RandAchieve05Name");
        newAchieveRand.identifier = 107;
        newAchieveRand.spriteName = "Lightning";
        newAchieveRand.rewardImage = string.Empty;
        newAchieveRand.description = Localization.instance.Get("RandAchieve05Description");
        newAchieveRand.fromDay = 30;
        coreList.Add(newAchieveRand);
        #endregion

        #region Dentists Rewards
        // Dentist entries are flagged isDentistReward, so RegisterAchievements skips their
        // unlocks. Their identifiers of 200 and up fall outside both earning branches of
        // ReCalculateRewards.
        AchievementDentist newAchieveDentist = new AchievementDentist();
        newAchieveDentist.name = Localization.instance.Get("Reward_VisitDentist");
        newAchieveDentist.identifier = 200;
        newAchieveDentist.spriteName = "Reward_VisitDentist";
        newAchieveDentist.description = string.Empty;
        newAchieveDentist.rewardImage = string.Empty;
        newAchieveDentist.isDentistReward = true;
        coreList.Add(newAchieveDentist);

        newAchieveDentist = new AchievementDentist();
        newAchieveDentist.name = Localization.instance.Get("Reward_FirstAppt");
        newAchieveDentist.identifier = 201;
        newAchieveDentist.spriteName = "Reward_FirstAppt";
        newAchieveDentist.description = string.Empty;
        newAchieveDentist.rewardImage = string.Empty;
        newAchieveDentist.isDentistReward = true;
        coreList.Add(newAchieveDentist);

        newAchieveDentist = new AchievementDentist();
        newAchieveDentist.name = Localization.instance.Get("Reward_PerfectCheckup");
        newAchieveDentist.identifier = 202;
        newAchieveDentist.spriteName = "Reward_PerfectCheckup";
        newAchieveDentist.description = string.Empty;
        newAchieveDentist.rewardImage = string.Empty;
        newAchieveDentist.isDentistReward = true;
        coreList.Add(newAchieveDentist);

        newAchieveDentist = new AchievementDentist();
        newAchieveDentist.name = Localization.instance.Get("Reward_NoCavities");
        newAchieveDentist.identifier = 203;
        newAchieveDentist.spriteName = "Reward_NoCavities";
        newAchieveDentist.description = string.Empty;
        newAchieveDentist.rewardImage = string.Empty;
        newAchieveDentist.isDentistReward = true;
        coreList.Add(newAchieveDentist);

        newAchieveDentist = new AchievementDentist();
        newAchieveDentist.name = Localization.instance.Get("Reward_CleanTeeth");
        newAchieveDentist.identifier = 204;
        newAchieveDentist.spriteName = "Reward_CleanTeeth";
        newAchieveDentist.description = string.Empty;
        newAchieveDentist.rewardImage = string.Empty;
        newAchieveDentist.isDentistReward = true;
        coreList.Add(newAchieveDentist);

        newAchieveDentist = new AchievementDentist();
        newAchieveDentist.name = Localization.instance.Get("Reward_Behavior");
        newAchieveDentist.identifier = 205;
        newAchieveDentist.spriteName = "Reward_Behavior";
        newAchieveDentist.description = string.Empty;
        newAchieveDentist.rewardImage = string.Empty;
        newAchieveDentist.isDentistReward = true;
        coreList.Add(newAchieveDentist);

        newAchieveDentist = new AchievementDentist();
        newAchieveDentist.name = Localization.instance.Get("Reward_NoCrying");
        newAchieveDentist.identifier = 206;
        newAchieveDentist.spriteName = "Reward_NoCrying";
        newAchieveDentist.description = string.Empty;
        newAchieveDentist.rewardImage = string.Empty;
        newAchieveDentist.isDentistReward = true;
        coreList.Add(newAchieveDentist);

        newAchieveDentist = new AchievementDentist();
        newAchieveDentist.name = Localization.instance.Get("Reward_Bravery");
        newAchieveDentist.identifier = 207;
        newAchieveDentist.spriteName = "Reward_Bravery";
        newAchieveDentist.description = string.Empty;
        newAchieveDentist.rewardImage = string.Empty;
        newAchieveDentist.isDentistReward = true;
        coreList.Add(newAchieveDentist);

        newAchieveDentist = new AchievementDentist();
        newAchieveDentist.name = Localization.instance.Get("Reward_PerfectBrusher");
        newAchieveDentist.identifier = 208;
        newAchieveDentist.spriteName = "Reward_PerfectBrusher";
        newAchieveDentist.description = string.Empty;
        newAchieveDentist.rewardImage = string.Empty;
        newAchieveDentist.isDentistReward = true;
        coreList.Add(newAchieveDentist);

        newAchieveDentist = new AchievementDentist();
        newAchieveDentist.name = Localization.instance.Get("Reward_NextAppt");
        newAchieveDentist.identifier = 209;
        newAchieveDentist.spriteName = "Reward_NextAppt";
        newAchieveDentist.description = string.Empty;
        newAchieveDentist.rewardImage = string.Empty;
        newAchieveDentist.isDentistReward = true;
        coreList.Add(newAchieveDentist);
        #endregion
    }

    /// <summary>
    /// Rebuilds the achieved state of coreList from the current brusher's stickerUnlocks; does
    /// nothing without a brusher.
    /// </summary>
    public void RegisterAchievements()
    {
        if (Data.Runtime.currentBrusher == null)
        {
            return;
        }

        //for cleaning purposes
        for (int i = 0; i < coreList.Count; i++)
        {
            // Flags are cleared first so entries whose unlocks were removed don't stay achieved.
            // rewardImage, receivedDate and unlockIndex keep their old values until overwritten.
            coreList[i].hasAchieved = false;
        }

        for (int j = 0; j < Data.Runtime.currentBrusher.stickerUnlocks.Count; j++)
        {
            // achieveIndex is used as a coreList position; negative values and dentist unlocks are
            // skipped.
            int cacheIndex = Data.Runtime.currentBrusher.stickerUnlocks[j].achieveIndex;

            if (cacheIndex >= 0 && !Data.Runtime.currentBrusher.stickerUnlocks[j].isDentistReward)
            {
                coreList[cacheIndex].hasAchieved = true;
                coreList[cacheIndex].rewardImage = Data.Runtime.currentBrusher.stickerUnlocks[j].imageName;
                coreList[cacheIndex].receivedDate = Data.Runtime.currentBrusher.stickerUnlocks[j].when;
                // unlockIndex records where this unlock sits in stickerUnlocks so
                // ReCalculateRewards can remove it. If two unlocks share an index, the later one
                // wins.
                coreList[cacheIndex].unlockIndex = j;
            }
        }

    }

    /// <summary>
    /// Returns the first achieved entry in list order whose received date falls on the given day,
    /// ignoring time of day, or null if none does. At most one core achievement is reported per
    /// day.
    /// </summary>
    private Achievement GetCoreAchievement(DateTime date)
    {
        for (int i = 0; i < Singleton<AchievementManager>.Instance.coreList.Count; i++)
        {
            if (Singleton<AchievementManager>.Instance.coreList[i].hasAchieved && Singleton<AchievementManager>.Instance.coreList[i].receivedDate.Date == date.Date)
            {
                return Singleton<AchievementManager>.Instance.coreList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Same lookup as GetCoreAchievement, exposed for callers that show one icon per day.
    /// </summary>
    public Achievement ShowIconOnDay(DateTime which)
    {
        Achievement cachedReward = GetCoreAchievement(which);

        return cachedReward;
    }

    /// <summary>
    /// Scans the brusher's dentist rewards for the given day. When several match, the last one in
    /// the list is returned; when none do, null is returned.
    /// </summary>
    public Achievement ShowDentistRewardOnDay(DateTime date)
    {
        Achievement dentistReward = null;
        if (Data.Runtime.currentBrusher.dentistRewards.Count > 0)
        {
            foreach (Achievement reward in Data.Runtime.currentBrusher.dentistRewards)
            {
                if (reward.receivedDate.Date == date.Date)
                {
                    dentistReward = reward;
                }
            }
        }
        return dentistReward;
    }

    /// <summary>
    /// Collects a day's icons: at most one core achievement first, then every dentist reward
    /// received that day. Returns an empty array rather than null when there are none.
    /// </summary>
    public Achievement[] GetIconsForDay(DateTime date)
    {
        List<Achievement> awards = new List<Achievement>();

        Achievement cachedReward = GetCoreAchievement(date);

        if (cachedReward != null)
        {
            awards.Add(cachedReward);
        }

        if (Data.Runtime.currentBrusher.dentistRewards.Count > 0)
        {
            foreach (Achievement reward in Data.Runtime.currentBrusher.dentistRewards)
            {
                if (reward.receivedDate.Date == date.Date)
                {
                    awards.Add(reward);
                }
            }
        }

        if (awards.Count > 0)
        {
            return awards.ToArray(); 
        }
        return new Achievement[0];
    }

    /// <summary>
    /// Linear search by identifier; returns the first match or null.
    /// </summary>
    public Achievement GetAchievementByID(int id)
    {
        foreach (Achievement achi in coreList)
        {
            if (achi.identifier == id)
            {
                return achi;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the list position of the entry with this identifier, or -1. Example: identifier 6
    /// gives 1.
    /// </summary>
    public int GetIndexByID(int id)
    {
        foreach (Achievement achi in coreList)
        {
            if (achi.identifier == id)
            {
                return (coreList.IndexOf(achi));
            }
        }
        return -1;
    }

    /// <summary>
    /// Marks the given reward achieved with the current date and time and remembers it as the
    /// latest. It then hands the reward to the brusher and saves immediately.
    /// </summary>
    public void GiveDentistAchievement(Brusher brusher, Achievement achievement)
    {
        achievement.hasAchieved = true;
        achievement.receivedDate = DateTime.Now;

        latestAchievement = achievement;

        brusher.AddDentistAchievement(achievement);
        Data.Instance.Save(false);
    }

    /// <summary>
    /// Clears only the achieved flags; received dates, images and unlock indexes stay on the
    /// entries.
    /// </summary>
    public void ClearAchieveCache()
    {
        for (int i = 0; i < coreList.Count; i++)
        {
            coreList[i].hasAchieved = false;
        }
    }

    /// <summary>
    /// Rechecks every entry against the brusher's total progress. Entries now earned are awarded,
    /// and entries no longer earned lose their sticker unlock. Then it saves and sets doneRecalc.
    /// </summary>
    public void ReCalculateRewards()
    {
        // Syncs flags and unlockIndex with saved stickers first, since the removals below rely on
        // unlockIndex matching stickerUnlocks positions.
        RegisterAchievements();

        //makes sure the algorithm looks at days in proper order
        int currentCount = Data.Runtime.currentBrusher.calendar.Count;
        // Only the last two entries are compared, which catches a newly appended day dated before
        // the previous last one. Order matters because the award loop takes the first calendar
        // index whose progress-to-date reaches the required day.
        if (currentCount > 1 && Data.Runtime.currentBrusher.calendar[currentCount - 1].date < Data.Runtime.currentBrusher.calendar[currentCount - 2].date)
        {
            Data.Runtime.currentBrusher.SortCalendarEntries();
        }

        bool isEarned;
        // Day threshold for the entry being awarded, set in the branch that marks it earned.
        int cachedDay = 0;

        //We use TotalProgress, even with a possibly 'off by one' error with the (Count * 0.5f) calculation, since it satisfies the integrity of the Progress calculation using +=0.5
        float totalProgress = Data.Runtime.currentBrusher.TotalProgress;

        for (int i = 0; i < coreList.Count; i++)
        {
            isEarned = false;

            //this checks for possible achievements stored in coreList
            if (coreList[i].identifier < 100)
            { //time dependent

                // Time-based entries are earned when their truncated threshold is at most total
                // progress. Example: the 14-day entry with total progress 13.5 is not earned.
                if (coreList[i].dayToDisplay() <= totalProgress)
                {
                    isEarned = true;
                    cachedDay = coreList[i].dayToDisplay();
                }
            }
            else if (coreList[i].identifier < 200)
            { //randomly charged
                // Random entries use only their base day here, without the random offset. For
                // example, fromDay 9 is earned once total progress exceeds 9, and cachedDay
                // becomes 10.
                if (coreList[i].FromDay() < totalProgress)
                {
                    isEarned = true;
                    cachedDay = coreList[i].FromDay() + 1;
                }
            }


            Character cachedCharacter = Data.Runtime.currentBrusher.selectedCharacter;

            // Checked on the first pass, so with this character selected the method saves and
            // returns before changing any entry and leaves doneRecalc unchanged.
            if (cachedCharacter == Character.INCREDIBLES)
            {
                Data.Instance.Save();
                return;
            }


            if (coreList[i].hasAchieved)
            {
                if (!isEarned)
                {
                    //if you haven't met requirements, get rid of it.
                    coreList[i].hasAchieved = false;
                    // Removing shifts every later sticker down one place, so RegisterAchievements
                    // runs again to realign all unlockIndex values before the next entry is
                    // checked.
                    Data.Runtime.currentBrusher.stickerUnlocks.RemoveAt(coreList[i].unlockIndex);
                    RegisterAchievements();
                }
            }

            else
            {
                if (isEarned)
                {
                    for (int j = 0; j < Data.Runtime.currentBrusher.calendar.Count; j++)
                    {
                        // The award is dated to the first calendar day whose progress-to-date
                        // reaches cachedDay; if no day does, nothing is awarded.
                        if (Data.Runtime.currentBrusher.ProgressToDate(j) >= cachedDay)
                        {
                            // GetNextImage is given the list position, and achieveAward then gets
                            // that day's date before being added to the brusher.
                            ImageManager.says.GetNextImage(null, i);
                            ImageManager.says.achieveAward.when = Data.Runtime.currentBrusher.calendar[j].date.Date;

                            Data.Runtime.currentBrusher.AddUnlockedSticker(ImageManager.says.achieveAward);

                            coreList[i].hasAchieved = true;
                            coreList[i].receivedDate = Data.Runtime.currentBrusher.calendar[j].date.Date;
                            coreList[i].rewardImage = ImageManager.says.achieveAward.imageName;
                            coreList[i].unlockIndex = Data.Runtime.currentBrusher.stickerUnlocks.Count - 1;

                            //break out of the loop after the first matching day
                            j += Data.Runtime.currentBrusher.calendar.Count + 1;
                        }
                    }
                }
            }
        }

        Data.Instance.Save();

        doneRecalc = true;
    }

    //Checks the day to see if there's an achievement for today.
    public void CheckDaysAchievement(DateTime date)
    {
        // Cleared first so LatestAchievement returns null when this check awards nothing.
        latestAchievement = null;

        // Sorting makes lastDayIndex end at the latest calendar day on or before the date.
        Data.Runtime.currentBrusher.SortCalendarEntries();

        Character cachedCharacter = Data.Runtime.currentBrusher.selectedCharacter;

        // With this character selected the day is saved without awarding anything.
        if (cachedCharacter == Character.INCREDIBLES)
        {
            Data.Instance.Save();
            return;
        }

        float progress = 0;

        int lastDayIndex = 0;
        // Sums progress over every calendar day up to the given date, 0.5 per morning and 0.5 per
        // evening brushing. Example: two full days plus one morning give 2.5.
        for (int i = 0; i < Data.Runtime.currentBrusher.calendar.Count; i++)
        {
            if (Data.Runtime.currentBrusher.calendar[i].date.Date <= date.Date)
            {
                if (Data.Runtime.currentBrusher.calendar[i].morning)
                    progress += 0.5f;
                if (Data.Runtime.currentBrusher.calendar[i].evening)
                    progress += 0.5f;
                lastDayIndex = i;
            }
        }

        // If no calendar day falls on or before the date, lastDayIndex stays 0 and the first day
        // is used. This must be set before the loop, because AchieveAtRandom reads DisDayChecker
        // inside CheckDisAchieve.
        _disDayChecker = Data.Runtime.currentBrusher.calendar[lastDayIndex].date.Date;


        for (int i = 0; i < coreList.Count; i++)
        {
            // Only unachieved entries are checked, so each is awarded at most once here; dentist
            // entries always return false.
            if (!coreList[i].hasAchieved && coreList[i].CheckDisAchieve(progress))
            {
                ImageManager.says.GetNextImage(null, i);
                ImageManager.says.achieveAward.when = Data.Runtime.currentBrusher.calendar[lastDayIndex].date;
                // The full DateTime of the latest counted day is kept, while ReCalculateRewards
                // stores only the date part.
                coreList[i].receivedDate = Data.Runtime.currentBrusher.calendar[lastDayIndex].date;
                coreList[i].rewardImage = ImageManager.says.achieveAward.imageName;
                coreList[i].hasAchieved = true;
                // Taken before AddUnlockedSticker, so it is the position the new unlock takes if
                // it is appended.
                coreList[i].unlockIndex = Data.Runtime.currentBrusher.stickerUnlocks.Count;
                Data.Runtime.currentBrusher.AddUnlockedSticker(ImageManager.says.achieveAward);

                // When several entries unlock in one check, the last one in list order is kept.
                latestAchievement = AchievementManager.Instance.coreList[i];
            }
        }

        Data.Instance.Save();
    }

    public Achievement LatestAchievement()
    {
        return latestAchievement;
    }

    /// <summary>
    /// Read by AchieveAtRandom to decide whether its unlock day has already been reached.
    /// </summary>
    public DateTime DisDayChecker
    {
        get
        {
            return _disDayChecker;
        }
    }
}
