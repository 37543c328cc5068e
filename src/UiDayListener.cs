/*
 * Passes colours to each calendar day panel and re-raises their date clicks as OnDateReceived.
 * Colours are copied in Awake and again in Init. Init subscribes to every day's OnDateClicked, and
 * DeInit unsubscribes.
 */
using UnityEngine;
using System;

public class UiDayListener : MonoBehaviour 
{
	public CalendarDayPanel[] days;
	public Color inMonth;
	public Color outMonth;
	public CalendarPage[] pages;
	public UIPanel coverPage;
	
	public event System.Action<DateTime> OnDateReceived;
	
	void Awake() 
	{
		for(int i = 0; i < days.Length; i++)
		{
			days[i].inMonth = inMonth;
			days[i].outMonth = outMonth;
		}
	}
	
	public void Init()
	{
		for(int i = 0; i < days.Length; i++)
		{
			days[i].inMonth = inMonth;
			days[i].outMonth = outMonth;
		}
		
		HookListeners();
	}
	
	public void DeInit()
	{
		UnHookListeners();
	}
	
	private void	HandleOnDateClicked(DateTime date)
	{
		if(OnDateReceived != null)
		{
			OnDateReceived(date);
		}
	}
	
	private void	HookListeners()
	{
		for(int i = 0; i < days.Length; i++)
		{
			// Each Init adds one more handler per day, so Init and DeInit must stay paired or a
			// click raises OnDateReceived twice.
			days[i].OnDateClicked += new System.Action<DateTime>(HandleOnDateClicked);
		}
	}
	
	private	void	UnHookListeners()
	{
		for(int i = 0; i < days.Length; i++)
		{
			days[i].OnDateClicked -= new System.Action<DateTime>(HandleOnDateClicked);
		}
	}
}
