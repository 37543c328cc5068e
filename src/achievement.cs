using System;
using System.Xml.Serialization;

[XmlInclude(typeof (AchievementDentist))]
public abstract class Achievement
{
    public string name;                     //Name is the simple name of the achievement which appears in UI at the moment
    public string spriteName;               //SpriteName is the name of the sprite on 'AchievementAtlas'
    public string rewardImage;              //rewardImage is the name of the CharacterSprite, a reward after unlocking achievement
    public string description;              //Description is the detail explaining how the achievement got acquired
    public int identifier;
    public int unlockIndex;
    public bool hasAchieved;                //when achieved is unlocked

    public bool isDentistReward;            //Rewards achievements from the dentist
    public DateTime receivedDate;

    protected Achievement()
    {
    }

    public abstract bool CheckDisAchieve(float progress);
    public abstract int dayToDisplay();

    public abstract int FromDay();
}
