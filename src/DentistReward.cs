/// <summary>
/// The dentist rewards a parent can give; each value is the identifier of its dentist achievement
/// in AchievementManager.BuildAchievementList.
/// </summary>
public enum DentistReward
{
	VisitDentist = 200,
	FirstAppt = 201,
	PerfectCheckup = 202,
	NoCavities = 203,
	CleanTeeth = 204,
	Behavior = 205,
	NoCrying = 206,
	Bravery = 207,
	PerfectBrusher = 208,
	NextAppt = 209
}
