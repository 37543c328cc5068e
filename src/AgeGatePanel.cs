/*
 * Gates access behind a random three-digit sequence that the user must tap on number buttons. Each
 * enable draws a new pattern and shows it spelled out as localized words. Each tap is checked
 * against the next expected digit: OnSuccess is called once all digits match, and any miss
 * restarts the sequence and calls OnFailure.
 */
using System;
using System.Collections.Generic;
using ALVOVIA.Platforms.SwrveManager;

public class AgeGatePanel : GuiPanel
{
	public Action OnSuccess;

	public Action OnFailure;

	public GuiButton[] numButtons;

	public UILabel numDisplay;

	public string settingItemSFX;

	/// <summary>
	/// The index matches the digit, so numKeys[3] is the key for three; slot 0 goes unread because
	/// the default range draws only 1 to 9.
	/// </summary>
	private string[] numKeys = new string[10]
	{
		string.Empty, "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine"
	};

	private int[] gatePattern;

	private int curIndex;

	private void Start()
	{
		for (int i = 0; i < numButtons.Length; i++)
		{
			numButtons[i].OnClicked += HandleGatePanelOnAgeGateButton;
		}
	}

	private void OnEnable()
	{
		gatePattern = GenerateRandomNumberPattern();
	}

	public int[] GenerateRandomNumberPattern(int patternLength = 3, int rangeMin = 1, int rangeMax = 10)
	{
		curIndex = 0;
		string patternText = string.Empty;
		int[] pattern = new int[patternLength];
		for (int i = 0; i < patternLength; i++)
		{
			pattern[i] = UnityEngine.Random.Range(rangeMin, rangeMax);
			patternText += Localization.instance.Get(numKeys[pattern[i]]);
			if (i != patternLength - 1)
			{
				patternText += ", ";
			}
		}
		numDisplay.text = patternText;
		return pattern;
	}

	private void HandleGatePanelOnAgeGateButton(GuiButton pressedButton)
	{
		AudioController.Play(settingItemSFX);
		// A button counts as correct when its index field equals the expected digit.
		if (pressedButton.index == gatePattern[curIndex])
		{
			curIndex++;
			if (curIndex >= gatePattern.Length && OnSuccess != null)
			{
				OnSuccess();
			}
		}
		else
		{
			curIndex = 0;
			if (OnFailure != null)
			{
				OnFailure();
			}
		}
	}

	private void LogEvent(bool isSuccess)
	{
		if (SwrveManager.instance != null)
		{
			Dictionary<string, object> payload = new Dictionary<string, object>();
			payload.Add("parent_profile", isSuccess);
			SwrveManager.instance.LogGenericAction("parent_profile", payload);
		}
	}
}
