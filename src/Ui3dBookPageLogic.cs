/*
 * Keeps one of two page panels active in step with page-turn events. Init shows both, subscribes
 * to the animation controller's static events, then leaves only PageA active. Each turn start
 * plays a sound and either toggles the page or, after DoPageReset, returns to PageA. A turn that
 * completes as PageReset toggles back.
 */
using UnityEngine;

public class Ui3dBookPageLogic : MonoBehaviour
{
	#region MONOBEHAVIOURS

	public GenericPanel 	backgroundPanel;
	public Ui3dBookPage		PageA;
	public Ui3dBookPage		PageB;

	public string pageFlipSFX;

	#endregion

	#region PRIVATE MEMBERS

	private bool _doPageReset;

	#endregion

	#region UNITY METHODS

	private void Start()
	{
		if(backgroundPanel != null)
		{
			backgroundPanel.Initialize ();
		}

		PageA.Initialize();
		PageB.Initialize();
	}

	#endregion

	#region PUBLIC METHODS

	public void Init()
	{
		PageA.gameObject.SetActive(true);
		PageB.gameObject.SetActive(true);
		
		RegisterEvents();
		
		ResetPagesToStart();
		
		if(backgroundPanel != null)
		{
			GuiManager.ShowPanel(backgroundPanel);
		}
	}

	public void Deinit()
	{
		UnregisterEvents();
	}

	public void DoPageReset()
	{
		// Consumed by the next page-turn start, which then jumps back to PageA instead of
		// toggling.
		_doPageReset = true;
	}

	#endregion

	#region PRIVATE METHODS

	private void ResetPagesToStart()
	{
		PageA.gameObject.SetActive(true);
		PageB.gameObject.SetActive(false);
		_doPageReset = false;
	}

	#region EVENT HANDLERS

	private void	HandleOnBeginPageTurn(int direction)
	{
		AudioController.Play(pageFlipSFX);
		if(_doPageReset)
		{
			ResetPagesToStart();
		}
		else
		{
			TogglePage();
		}
	}

	private void	HandleOnPageTurnComplete(Ui3dBookAnimationController.PageState pageState)
	{
		if(pageState == Ui3dBookAnimationController.PageState.PageReset)
		{
			TogglePage();
		}
	}

	#endregion

	private void		TogglePage()
	{
		// The page to show is read from PageA's position: at local x 0 it switches to PageB,
		// otherwise back to PageA.
		if(PageA.transform.localPosition.x == 0f)
		{
			PageA.gameObject.SetActive(false);
			PageB.gameObject.SetActive(true);
		}
		else
		{
			PageA.gameObject.SetActive(true);
			PageB.gameObject.SetActive(false);
		}
	}

	private	void 	RegisterEvents()
	{
		Ui3dBookAnimationController.OnBeginPageTurn += 
			new System.Action<int>(HandleOnBeginPageTurn);

		Ui3dBookAnimationController.OnPageTurnComplete += 
			new System.Action<Ui3dBookAnimationController.PageState>(HandleOnPageTurnComplete);
	}

	private void 	UnregisterEvents()
	{
		// Removing a new delegate works because delegates compare equal when they wrap the same
		// method on the same instance.
		Ui3dBookAnimationController.OnBeginPageTurn -= 
			new System.Action<int>(HandleOnBeginPageTurn);

		Ui3dBookAnimationController.OnPageTurnComplete -=
			new System.Action<Ui3dBookAnimationController.PageState>(HandleOnPageTurnComplete);
	}

	#endregion
}
