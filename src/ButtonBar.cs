/*
 * Drives a three-slot button bar. Each slot is a GuiButton whose GameObject name is set from a
 * Names constant, and OnButtonClicked later matches that name to raise the matching event.
 * SetButtons refills all slots and replays the fade-in, while SetButtonsActive only changes
 * whether the buttons can be clicked. Awake must run before any SetButton call, since it builds
 * the slot array.
 */
using System;
using UnityEngine;

public class ButtonBar : Singleton<ButtonBar>
{
	/// <summary>
	/// Values double as indices into _buttons, matching the left, right, middle order built in
	/// Awake.
	/// </summary>
	public enum Position
	{
		LEFT = 0,
		RIGHT = 1,
		MIDDLE = 2,
	}

	public static class Names
	{
		public const string Settings = "Settings";
		public const string Home = "Home";
		public const string Info = "Info";
		public const string Back = "Back"; 
		public const string Save = "Save";
		public const string Delete = "Delete";
		public const string Skip = "Skip";
		public const string Pause = "Pause";
		public const string Play = "Play";
	}

	public event Action OnSettingsButtonClicked;
	public event Action OnHomeButtonClicked;
	public event Action OnInfoButtonClicked;
	public event Action OnBackButtonClicked;
	public event Action OnSaveButtonClicked;
	public event Action OnDeleteButtonClicked;
	public event Action OnSkipButtonClicked;
	public event Action OnPauseButtonClicked;
	public event Action OnPlayButtonClicked;

	public GuiButton leftButton;
	public GuiButton rightButton;
	public GuiButton middleButton;
	public TweenAlpha fadeIn;

	/// <summary>
	/// Slot array in Position order; null until Awake runs.
	/// </summary>
	GuiButton[] _buttons;
	const int NUM_BUTTONS = 3;

	public void Awake()
	{
        RegisterSingleton(this);
        _buttons = new GuiButton[] { leftButton, rightButton, middleButton };
		for(int i = 0; i < NUM_BUTTONS; ++i)
			_buttons[i].OnClicked += OnButtonClicked;
	}

	/// <summary>
	/// A null or omitted name hides that slot; e.g. SetButtons(Names.Back) shows only the left Back
	/// button.
	/// </summary>
	public void SetButtons(string left = null, string right = null, string middle = null)
	{
		// The fade tween is reset before the slots change and played forward after, so every call
		// fades the bar in again.
		fadeIn.Reset();
		string[] names = {left, right, middle};
		for(int i = 0; i < NUM_BUTTONS; ++i)
		{
			SetButton(i, names[i]);
		}
		fadeIn.Play(true);
	}

	/// <summary>
	/// position must be 0 to 2, else indexing _buttons throws. The name becomes the GameObject name
	/// that OnButtonClicked switches on, and it also picks the icon: "Back" shows sprite "BackIcon"
	/// on the child named "Icon".
	/// </summary>
	public void SetButton(int position, string name)
	{
		GuiButton button = _buttons[position];
		button.gameObject.SetActive(name != null);

		if(name == null)
		{
			return;
		}

		button.gameObject.name = name;

		UISprite sprite = button.gameObject.transform.Find("Icon").gameObject.GetComponent<UISprite>();
		sprite.spriteName = name + "Icon";
		sprite.MakePixelPerfect();
	}

	/// <summary>
	/// A name that matches no Names constant raises nothing.
	/// </summary>
	public void OnButtonClicked(GuiButton button)
	{
		switch(button.gameObject.name)
		{
		case Names.Settings:
			if (OnSettingsButtonClicked != null)
				OnSettingsButtonClicked ();
			break;
		case Names.Home:
			if (OnHomeButtonClicked != null)
				OnHomeButtonClicked ();
			break;
		case Names.Info:
			if (OnInfoButtonClicked != null)
				OnInfoButtonClicked();
			break;
		case Names.Back:
			if (OnBackButtonClicked != null)
				OnBackButtonClicked();
			break;
		case Names.Save:
			if (OnSaveButtonClicked != null)
				OnSaveButtonClicked();
			break;
		case Names.Delete:
			if (OnDeleteButtonClicked != null)
				OnDeleteButtonClicked();
			break;
		case Names.Skip:
			if (OnSkipButtonClicked != null)
				OnSkipButtonClicked();
			break;
		case Names.Pause:
			if (OnPauseButtonClicked != null)
				OnPauseButtonClicked();
			break;
		case Names.Play:
			if (OnPlayButtonClicked != null)
				OnPlayButtonClicked();
			break;
		}
	}

	/// <summary>
	/// Enables or disables the colliders only; the buttons stay visible.
	/// </summary>
	public void SetButtonsActive(bool active)
	{
		for(int i = 0; i < NUM_BUTTONS; ++i)
		{
			_buttons[i].GetComponent<Collider>().enabled = active;
		}
	}
}
