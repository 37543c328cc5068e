/*
 * On each show, returns every object under the brusher panel's pose root to the CutPose pool, then
 * loads the current brusher and activates the panel.
 */
using UnityEngine;
using PathologicalGames;

public class BrushDetectionPanel : GuiPanel
{
	public BrusherPanel panelBrusher;

	protected override void OnShown()
	{
		Debug.Log("BrushDetectionPanel Shown");

		Transform[] children = panelBrusher.poseRoot.GetComponentsInChildren<Transform>();

		if(children.Length > 0)
		{
			for(int i = 0; i < children.Length; i++)
			{
				// GetComponentsInChildren includes the root itself, which is skipped here by name.
				if(children[i].name != panelBrusher.poseRoot.name)
				{
					PoolManager.Pools["CutPose"].Despawn(children[i]);
				}
			}
		}

		panelBrusher.SetBrusher(Data.Runtime.currentBrusher);
		panelBrusher.gameObject.SetActive(true);
	}
}
