// The host's set-up of what the Main scene holds for AR mode: the screenshot preview with its save and cancel buttons.
using UnityEngine;

namespace Player
{
	public partial class GameHost
	{
		void SetUpAR()
		{
			var panel = Root<ARKitModePanel>();
			if (panel == null) return;
			// The preview texture and its save and cancel buttons show and hide with the screenshot root.
			foreach (Component c in new Component[] { panel.screenShotTexture, panel.saveScreenShotButton, panel.cancelScreenShotButton })
				c.transform.SetParent(panel.screenShotRoot.transform, false);
		}
	}
}
