/*
 * Turns releases of two serialized buttons into the parameterless OnScanPressed and OnBrushPressed
 * events, so listeners never handle the buttons themselves. The handlers are attached in Start, so
 * a release before Start raises nothing.
 */
using UnityEngine;

public class BrushOrScanPanel : GuiPanel {
	public string settingItemSFX;
		
	[SerializeField] private GuiButton scanButton;
	[SerializeField] private GuiButton brushButton;
	
	public event System.Action OnScanPressed;
	public event System.Action OnBrushPressed;
	
		
	void Start()
	{
		scanButton.OnReleased += HandleOnScan;
		brushButton.OnReleased += HandleOnBrush;
	}
	
	protected override void OnShown()
	{	
		UpdateUI();
	}
	
	protected override void OnHidden()
	{
		ClearData();
	}
				
	void UpdateUI()
	{		
	}
	
	void ClearData()
	{
	}
	
	void HandleOnScan (GuiButton obj)
	{			
		// Raises the event only when a listener is subscribed; with none, the release is dropped.
		if(OnScanPressed != null)
		{
			OnScanPressed();
		}
	}
	
	void HandleOnBrush (GuiButton obj)
	{		
		if(OnBrushPressed != null)
		{
			OnBrushPressed();
		}
	}
}
