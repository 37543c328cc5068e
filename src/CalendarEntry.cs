/*
 * Sorts Brusher objects by the date of the last entry in their calendar lists; CalendarEntry holds
 * one date plus two flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class BrusherLastCalendarEntryCompare : IComparer<Brusher> 
{
	public int Compare(Brusher b1, Brusher b2) 
	{
		// check for nulls
		if (b1.calendar == null && b2.calendar == null)
			return 0;
		else 
		if (b2.calendar == null)
			return 1;
		else 
		if (b1.calendar == null)
			return -1;

		// If either list is empty, the counts decide instead, so counts 0 and 3 give -1 and two
		// empty lists tie.
		if (b1.calendar.Count > 0 && b2.calendar.Count > 0) 
		{
			// Only each list's final element is compared, not its latest date.
			if (b1.calendar [b1.calendar.Count - 1].date < b2.calendar [b2.calendar.Count - 1].date)
				return -1;
			else 
			if (b1.calendar [b1.calendar.Count - 1].date > b2.calendar [b2.calendar.Count - 1].date)
				return 1;
			else 
				return 0;
		}		
		else
		if (b1.calendar.Count < b2.calendar.Count)
			return -1;
		else 
		if (b1.calendar.Count > b2.calendar.Count)
			return 1;
		else 
			return 0;
	}
}

public class CalendarEntry
{
	public DateTime date;
	public bool morning;
	public bool evening;
}
