/*
 * Panel that, when shown, despawns pose objects left under the brusher image and then displays the
 * current brusher. Its okay button's release is forwarded through OnOkayPressed, and hiding calls
 * an empty ClearData.
 */
using System;
using UnityEngine;
using PathologicalGames;


public class CharacterUnlockedPanel : GuiPanel {

	public string basicClickSFX;
	public event Action OnOkayPressed;

	public BrusherPanel brusherImage;

	[SerializeField]
	GuiButton okayButton;

	void Start () {

		this.okayButton.OnReleased += HandleOnOkayPressed;
	}

	protected override void OnShown ()
	{
		// despawn unused poses
		Transform[] poses = brusherImage.poseRoot.GetComponentsInChildren<Transform> ();
		if (poses.Length > 0) {
			for (int i = 0; i < poses.Length; i++) {
				// GetComponentsInChildren also returns the root and deeper descendants; this check
				// despawns only the root's direct children back to the "CutPose" pool.
				if (poses [i].parent == brusherImage.poseRoot.transform)
					PoolManager.Pools ["CutPose"].Despawn (poses [i]);
			}
		}

		brusherImage.SetBrusher (Data.Runtime.currentBrusher);
		brusherImage.gameObject.SetActive (true);
	}

	protected override void OnHidden ()
	{
		ClearData ();
	}

	void UpdateUI ()
	{}

	void ClearData ()
	{}

	void HandleOnOkayPressed (GuiButton obj)
	{
		if (this.OnOkayPressed != null) {
			this.OnOkayPressed ();
		}
	}
}
