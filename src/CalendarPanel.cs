/*
 * Drives a two-page calendar book. On show it picks the parent or child layout, resets both
 * CalendarPage objects to the current month, shows a cover for half a second, then turns the first
 * page. Month buttons only start a page turn. Both pages' months change in OnPageTurnBegin, and
 * OnPageTurnComplete reverses that change when the turn ends in PageReset. m_isTurning blocks
 * further button turns until a turn completes.
 */
using UnityEngine;
using System.Collections;

public class CalendarPanel : GuiPanel
{
	public Camera guiCamera;
		
	public GuiButton prevMonthButton;
	public GuiButton parentPrevMonth;
	public GuiButton nextMonthButton;
	public GuiButton parentNextMonth;
	public GuiButton chooseBrusher;

	public CalendarPage pageA;
	public CalendarPage pageB;
	public UIPanel coverPage;
	public Ui3dBookAnimationController animController;

	public UILabel[] titles;
	public UIPanel normalView;
	public UIPanel parentView;
	public UISprite albumIcon;
	public UISprite brusherIcon;
	public GameObject brusherDisplay;
	public GameObject albumDisplay;
	public UILabel brusherName;

	public string orangeButtonSFX;
	
	/// <summary>
	/// True while hidden and during the cover delay; OnPageTurnBegin leaves the months unchanged
	/// while it is set.
	/// </summary>
	bool isInit = true;
	bool m_isTurning = false;
	/// <summary>
	/// Direction of the last begun turn, kept so that a reset turn can apply the opposite change.
	/// </summary>
	int m_direction;
	
	public bool testVal = false;
	
	float currentPos = 0f;
	float endPos = 0f;
	
	protected void Start()
	{
		prevMonthButton.OnClicked += HandlePrevMonthOnClicked;
		parentPrevMonth.OnClicked += HandlePrevMonthOnClicked;
		nextMonthButton.OnClicked += HandleNextMonthOnClicked;
		parentNextMonth.OnClicked += HandleNextMonthOnClicked;
	}

	private void HandleNextMonthOnClicked(GuiButton obj)
	{
		// Clicks are ignored while a turn is in progress; the flag is cleared only in
		// OnPageTurnComplete.
		if (m_isTurning)
		{
			return;
		}
		m_isTurning = true;
		animController.TurnPage(1);
		AudioController.Play(orangeButtonSFX);
	}

	private void HandlePrevMonthOnClicked(GuiButton obj)
	{
		if (m_isTurning)
		{
			return;
		}
		m_isTurning = true;
		animController.TurnPage(-1);
		AudioController.Play(orangeButtonSFX);
	}

	protected override void OnShown ()
	{

		if(Data.Runtime.parentMode)
		{
			chooseBrusher.gameObject.SetActive(true);
			parentView.gameObject.SetActive(true);
			normalView.gameObject.SetActive(false);
			titles[0].text = Localization.instance.Get("EditCalendar");
		} else {
			chooseBrusher.gameObject.SetActive(false);
			parentView.gameObject.SetActive(false);
			normalView.gameObject.SetActive(true);
			titles[0].text = Localization.instance.Get("Calendar");
		}

		// Both pages restart at the first of the current month each time the panel opens.
		pageA.ResetDate();
		pageB.ResetDate();	
		StartCoroutine(ShowCoverPage());
		
	}
	
	protected override void OnHidden()
	{
		isInit = true;
	}

	private IEnumerator ShowCoverPage()
	{
		// The pages' parent objects, not the pages themselves, are hidden while the cover shows
		// for 0.5 seconds.
		pageA.gameObject.transform.parent.gameObject.SetActive(false);
		pageB.gameObject.transform.parent.gameObject.SetActive(false);
		coverPage.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		coverPage.gameObject.SetActive(false);
		pageA.gameObject.transform.parent.gameObject.SetActive(true);
		pageB.gameObject.transform.parent.gameObject.SetActive(true);
		ContinueOnShow();
	}
	
	void ContinueOnShow ()
	{
		animController.TurnPage(1);
		
		isInit = false;
	}
	
	/// <summary>
	/// Both pages move by the same number of months. With playAnimation true a turn is also
	/// started; the turn callbacks pass false so they do not start another turn.
	/// </summary>
	public void ChangeMonth(int direction, bool playAnimation = true)
	{
		if(playAnimation)
		{
			animController.TurnPage(direction);
		}
		pageA.ChangeMonth(direction);
		pageB.ChangeMonth(direction);
	}

	public void OnPageTurnBegin(int direction)
	{
		m_direction = direction;
		if(isInit)
		{
			return;
		}
		// Example: a next-month click calls TurnPage(1), and when that turn begins both pages
		// advance one month here.
		ChangeMonth(direction, false);
	}
	public void OnPageTurnComplete(Ui3dBookAnimationController.PageState pageState)
	{
		// PageReset means the turn did not go through. If a button turn was in flight, the change
		// made at begin is undone with the opposite direction, for example -1 after a forward
		// turn.
		if(pageState == Ui3dBookAnimationController.PageState.PageReset)
		{
			if(m_isTurning)
			{
				ChangeMonth(-m_direction, false);
			}
			m_isTurning = false;
		}
		else
		{
			m_isTurning = false;
		}
	}

	IEnumerator AnimMeter()
	{
		yield return null;
	}
}
