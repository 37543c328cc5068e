using UnityEngine;
using System;
using System.Globalization; // To get our months out.

public class CalendarPage : MonoBehaviour
{
	public UIGrid calendarGrid;
	public UILabel monthLabel;
	DateTime m_date;
	public bool addingNew = false; // We need to bring in a new star
	
	public void ResetDate()
	{
		m_date = DateTime.Now;
		// Today isn't always the 1st, I don't want this page to jump around.
		m_date = new DateTime(m_date.Year, m_date.Month, 1);
		UpdateUI();
	}
	
	public void UpdateUI()
	{
		// Get day of week, go backwards
		// Start at Sunday!
		// Then ask for grid, make the first item is the day
		// Let's get the month.
		CultureInfo cultureInfo = new CultureInfo("en-US");
		string month = m_date.ToString("MMMM", cultureInfo);
		// But we need to localize it
		string newMonth = Localization.instance.Get(month);
		monthLabel.text = newMonth + " " + m_date.Year.ToString();
		
		DateTime rover = m_date;
		while(rover.DayOfWeek != DayOfWeek.Sunday)
		{
			rover = rover.AddDays(-1);
		}
		
		for(int i = 0; i < calendarGrid.transform.childCount; i++)
		{
			CalendarDayPanel item = calendarGrid.transform.GetChild(i).GetComponent<CalendarDayPanel>();
			item.Init(this, rover);
			rover = rover.AddDays(1);
		}
		
	}
	
	public void ChangeMonth(int amount)
	{
		m_date = m_date.AddMonths(amount);
		UpdateUI();
	}
	
	public int GetMonth()
	{
		return m_date.Month;
	}
}
