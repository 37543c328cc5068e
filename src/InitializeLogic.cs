/*
 * Startup state. Confirming the notice is stored in PlayerPrefs under CameraPermission, and both
 * the confirm callback and the skip path end in AttemptShowWhatsNew, which picks the next state.
 */
using UnityEngine;

/// <summary>
/// Shows the camera permission notice once, then moves on to the next state.
/// </summary>
public class InitializeLogic : StateBase
{
    [SerializeField]
    private GuiPanel backgroundPanel;

    protected override void OnAwake()
    {

    }

	protected override void Init()
	{
		base.Init();
        // A stored value above zero means the notice was confirmed on an earlier launch.
        if(PlayerPrefs.GetInt("CameraPermission") > 0)
        {
            Data.Runtime.HasShownCameraPermission = true;
        }

        if (!Data.Runtime.HasShownCameraPermission)
        {
            GuiManager.ShowPanel(backgroundPanel);
			Singleton<PopUpLogic>.Instance.ShowSingle(Localization.instance.Get("CameraPermission"), Localization.instance.Get("Ok"), () =>
            {
                PlayerPrefs.SetInt("CameraPermission", 1);
                Data.Runtime.HasShownCameraPermission = true;
                GuiManager.HidePanel(backgroundPanel);
                AttemptShowWhatsNew();
            });
        }
        else
        {
            AttemptShowWhatsNew();
        }
	}

    private void AttemptShowWhatsNew()
    {
        // WhatsNewCount is set to 1 before leaving, so later launches go straight to brusher
        // selection.
        if(Data.Persistent.WhatsNewCount < 1)
        {
            Data.Persistent.WhatsNewCount = 1;
            Transition.says.Go(AppStates.WhatsNew);
        }
        else
        {
            Transition.says.Go(AppStates.SelectBrusher);
        }
    }

	protected override void DeInit ()
	{
		base.DeInit ();
	}
}
