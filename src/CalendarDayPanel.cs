/*
 * Draws one calendar cell for a date. The background is tinted with inMonth or outMonth depending
 * on whether the date falls in the owning CalendarPage's month. The cell shows standard and
 * dentist achievement icons for that day, and a half star for one brushing session or a full star
 * for two from the current brusher's calendar. Awake builds the second icon before Init supplies
 * the page and date, and Init must run before any redraw. When the cell holds the date of the
 * brusher's latest entry and the page's addingNew flag is set, the star is revealed with tweens,
 * effects and sound, and the flag is cleared.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(BoxCollider))]
public class CalendarDayPanel : MonoBehaviour
{
	public UISprite backSprite;
	public Color inMonth = Color.white;
	public Color outMonth = Color.white;

	public UISprite halfStar;
	public UISprite fullStar;
	public UITweener[] halfFancyShow;
	public UITweener[] fullFancyShow;
	public FX[] halfShowFX;
	public FX[] fullShowFX;
	public string newStarSFX;
	public event Action<DateTime> OnDateClicked;

    public UILabel dayNumber;
    public UISprite achievementIcon; // For non dentist
    public UISprite dentistAchievementIcon;
	
	/// <summary>
	/// Recomputed on every UpdateUI; it is true only while drawing the cell that takes the page's
	/// pending new star.
	/// </summary>
	bool showItFancy = false;
	
	DateTime m_date;
	CalendarPage m_calendarPage;


    void Awake()
    {
        BuildAchievementHolder();
    }

    /// <summary>
    /// Copies the atlas, size and depth of the achievement icon into a new sprite one depth above
    /// it and parents that sprite to this cell. It then places the two icons side by side at fixed
    /// offsets: standard at x 42, dentist at x -40, both scaled 1.1.
    /// </summary>
    void BuildAchievementHolder()
    {        
        dentistAchievementIcon = CreateSprite();
        dentistAchievementIcon.atlas = achievementIcon.atlas;
        dentistAchievementIcon.width = achievementIcon.width;
        dentistAchievementIcon.height = achievementIcon.height;
        dentistAchievementIcon.depth = achievementIcon.depth + 1;
        // The new GameObject starts at the scene root; it is parented first, and the explicit
        // localPosition and localScale set below then place it in the cell.
        dentistAchievementIcon.transform.parent = transform;

        achievementIcon.transform.localPosition = new Vector3(42f, -41f, 0f);
        dentistAchievementIcon.transform.localPosition = new Vector3(-40f, -41f, 0f);
        Vector3 scale = new Vector3(1.1f, 1.1f, 1f);
        achievementIcon.transform.localScale = scale;
        dentistAchievementIcon.transform.localScale = scale;
    }

    UISprite CreateSprite()
    {
        GameObject spriteHolder = new GameObject("Sprite");
        UISprite newSprite = spriteHolder.AddComponent<UISprite>();
        return newSprite;
    }
	
	/// <summary>
	/// Called with the owning page before UpdateUI runs, because the month check and the addingNew
	/// flag both read that page.
	/// </summary>
	public void Init(CalendarPage calendarPage, DateTime date)
	{
        // The atlas is reassigned on every Init, while the dentist icon copied the atlas once in
        // Awake and keeps whatever atlas was set at that time.
        achievementIcon.atlas = ImageManager.says.rewardsAtlas;
		m_calendarPage = calendarPage;
		m_date = date;
		UpdateUI();
	}
	
	private void UpdateUI()
	{
		// Both icons start hidden so that a cell redrawn for another month does not keep icons
		// from before.
		achievementIcon.enabled = false;
		dentistAchievementIcon.enabled = false;

		// Example: the page for the 1st of March walks back to the previous Sunday, so the leading
		// late-February cells get outMonth.
		if(m_date.Month != m_calendarPage.GetMonth())
		{
			backSprite.color = outMonth;
		} else {
			backSprite.color = inMonth;
		}
		
		dayNumber.text = m_date.Day.ToString();
		

		if(Data.Runtime.currentBrusher != null)
		{
			showItFancy = false;
			if(Data.Runtime.currentBrusher.calendar.Count > 0)
			{			
				// Only the last calendar entry is treated as the new star, so it must be the entry
				// just added for the fancy reveal to land on this cell.
				CalendarEntry latest = Data.Runtime.currentBrusher.calendar[Data.Runtime.currentBrusher.calendar.Count - 1];
				if(latest.date.Date == m_date.Date)
				{
					if(m_calendarPage.addingNew)
					{
						showItFancy = true;
						// Cleared at once, so a later redraw of this date draws its star
						// statically.
						m_calendarPage.addingNew = false;
					}
				}
			}

            Achievement standardAchievement = Singleton<AchievementManager>.Instance.ShowIconOnDay(m_date);
            if (standardAchievement != null)
            {
                achievementIcon.spriteName = standardAchievement.spriteName;
                achievementIcon.enabled = true;
            }

            Achievement dentistAchievement = Singleton<AchievementManager>.Instance.ShowDentistRewardOnDay(m_date);
            if (dentistAchievement != null)
            {
                dentistAchievementIcon.spriteName = dentistAchievement.spriteName;
                dentistAchievementIcon.enabled = true;
            }
            
			// Let's check if they've brushed on that day
			foreach(CalendarEntry entry in Data.Runtime.currentBrusher.calendar)
			{
				// Date parts are compared one by one. The first matching entry decides the star
				// and returns, so later entries for the same day are ignored.
				if(entry.date.Year == m_date.Year && entry.date.Month == m_date.Month && entry.date.Day == m_date.Day)
				{
					// Example: morning true and evening false gives 1, a half star; both give 2, a
					// full star; neither gives 0, which shows no star.
					int whichStar = entry.morning ? 1 : 0;
					whichStar += entry.evening ? 1 : 0;
					if(!showItFancy)
					{
						// Colour and alpha are reset to opaque because FancyShow leaves the
						// sprites transparent before its tweens run, and a static redraw must undo
						// that.
						halfStar.color = new Color(1f, 1f, 1f, 1f);
						halfStar.alpha = 1f;
						fullStar.color = new Color(1f, 1f, 1f, 1f);
						fullStar.alpha = 1f;
						halfStar.gameObject.SetActive(whichStar == 1);
						fullStar.gameObject.SetActive(whichStar == 2);		
					} else
					{
						halfStar.gameObject.SetActive(false);
						fullStar.gameObject.SetActive(false);
						FancyShow(whichStar);
						AudioController.Play(newStarSFX);
					}
					// Returning skips the hide below; falling through means no entry matched, so
					// no star shows.
					return;
				}
			}
		}
		halfStar.gameObject.SetActive(false);
		fullStar.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// A value of 0 shows nothing. A value of 1 or 2 makes that star transparent, restarts each of
	/// its tweens from the beginning, activates it and starts each of its effects at this cell.
	/// </summary>
	void FancyShow (int which)
	{
		Debug.Log("Playing Fancy");
		switch(which)
		{
		case 0:
			break;
		case 1:
			halfStar.color = new Color(1f, 1f, 1f, 0f);			
			halfStar.alpha = 0f;
			for(int i = 0; i < halfFancyShow.Length; i++)
			{
				halfFancyShow[i].enabled = true;
				halfFancyShow[i].Reset();
				halfFancyShow[i].Play(true);
			}
			halfStar.gameObject.SetActive(true);
			for(int i = 0; i < halfShowFX.Length; i++)
			{
				Singleton<FXManager>.Instance.StartFX(halfShowFX[i], transform);
			}
			break;
		case 2:			
			fullStar.alpha = 0f;
			for(int i = 0; i < fullFancyShow.Length; i++)
			{
				fullFancyShow[i].enabled = true;
				fullFancyShow[i].Reset();
				fullFancyShow[i].Play(true);
			}
			fullStar.gameObject.SetActive(true);
			for(int i = 0; i < fullShowFX.Length; i++)
			{
				Singleton<FXManager>.Instance.StartFX(fullShowFX[i], transform);
			}
			break;
		}
	}

	/// <summary>
	/// Raises OnDateClicked with this cell's date when a listener is subscribed.
	/// </summary>
	public void ShowAchievement()
	{
		if(OnDateClicked != null)
		{
			OnDateClicked(m_date);
		}	
	}
}
