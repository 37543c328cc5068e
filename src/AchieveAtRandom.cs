/*
 * Unlocks on a day counted from the current brusher's start date: fromDay plus a random 0 to 4
 * extra days, rolled again on every check. It reports no display day.
 */
using System;
using UnityEngine;

public class AchieveAtRandom : Achievement
{
    public int fromDay = 0;

    public override bool CheckDisAchieve(float progress)
    {
        Debug.Log("Checking Achievement: " + name + " with Progress: " + progress);

        #region Daily Achievement

        int randomnumber = UnityEngine.Random.Range(0, 5);     //0,4
        DateTime newDate = Data.Runtime.currentBrusher.startDate.Date;
        newDate = newDate.AddDays(fromDay + randomnumber);
        Debug.Log(newDate.AddDays(fromDay + randomnumber));

        // Example: fromDay 9 and a roll of 3 give the start date plus 12 days. The check passes
        // once the manager's checked day reaches that date, or once progress reaches the day gap
        // below.
        if (newDate <= Singleton<AchievementManager>.Instance.DisDayChecker.Date)
        {
            return true;
        }

        if (newDate.Subtract(Data.Runtime.currentBrusher.startDate).Days <= progress)
        {
            return true;
        }

        #endregion
        return false;
    }

    public override int dayToDisplay()
    {
        return -1;
    }

    public override int FromDay()
    {
        return fromDay;
    }
}
