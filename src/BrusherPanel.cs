/*
 * Shows one Brusher. It puts the decrypted name into the label when one is assigned, spawns the
 * avatar pose under poseRoot through the PosePicker singleton, and keeps the Brusher for
 * GetBrusher.
 */
using UnityEngine;

public class BrusherPanel : UIPanel
{
	public UILabel nameLabel;
	public GameObject questionMark;
	public GameObject poseRoot;
	private Brusher m_brusher;
	
	public void SetBrusher(Brusher brusher)
	{
		m_brusher = brusher;
		if(nameLabel != null)
		{
			nameLabel.text = Utilities.DecryptData(brusher.name);
		}
		// load atlas and get the pose now!
		Singleton<PosePicker>.Instance.LoadAtlas(brusher.avatar);
		Singleton<PosePicker>.Instance.SpawnCut(brusher.avatar, brusher.avatarPose, poseRoot.transform);
		// Looked up after SpawnCut so that a setter inside the spawned pose can be found; a pose
		// without one is left as spawned.
		var renderQueueSetter = poseRoot.GetComponentInChildren<RenderQueueSetter>();
		if(renderQueueSetter != null)
		{
			renderQueueSetter.SetRenderQueue();
		}
	}
	
	public Brusher GetBrusher()
	{
		return m_brusher;
	}
}
