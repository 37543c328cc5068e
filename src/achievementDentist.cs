/*
 * Reward granted only through the dentist path; its progress check always returns false and it
 * reports day 0.
 */
using System.Xml.Serialization;

public class AchievementDentist : Achievement
{
    public AchievementDentist()
    {
    }

    public override bool CheckDisAchieve(float progress)
    {
        return false;
    }

    public override int dayToDisplay()
    {
        return 0;
    }

    public override int FromDay()
    {
        return 0;
    }
}
