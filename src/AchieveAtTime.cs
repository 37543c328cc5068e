/*
 * Unlocks once accumulated progress reaches progressToUnlock. dayToDisplay truncates that
 * threshold, so 0.5 shows as day 0.
 */
using UnityEngine;

public class AchieveAtTime : Achievement
{
    public float progressToUnlock = 0f;
    public bool shouldResetDate = false;


    public override bool CheckDisAchieve(float progress)
    {
        Debug.Log("Checking Achievement: " + name);

        #region Streak Achievement

        if (progress >= progressToUnlock)
        {
            return true;
        }

        #endregion

        return false;
    }

    public override int dayToDisplay()
    {
        return (int)progressToUnlock;
    }

    public override int FromDay()
    {
        return 0;
    }
}
