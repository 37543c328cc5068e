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
		string text = string.Empty;
		int[] array = new int[patternLength];
		for (int i = 0; i < patternLength; i++)
		{
			array[i] = UnityEngine.Random.Range(rangeMin, rangeMax);
			text += Localization.instance.Get(numKeys[array[i]]);
			if (i != patternLength - 1)
			{
				text += ", ";
			}
		}
		numDisplay.text = text;
		return array;
	}

	private void HandleGatePanelOnAgeGateButton(GuiButton pressedButton)
	{
		AudioController.Play(settingItemSFX);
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
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("parent_profile", isSuccess);
			SwrveManager.instance.LogGenericAction("parent_profile", dictionary);
		}
	}
}
