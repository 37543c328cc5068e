/*
 * Receives animation events for a celebration. It pauses and resumes the Animation on this object,
 * raises OnAnimcomplete at the end of a phase, and flies a reward along a path of transforms.
 * CelebratePanel fills the path, reward and timing fields in its Awake.
 */
using UnityEngine;

public class CelebrateAnimEvents : MonoBehaviour {
	public event System.Action OnAnimcomplete;
	public Transform[] collectionPathNulls;
	public GameObject reward;
	public float rewardCollectionDuration = 1f;
	public float rewardCollectedScale = 0.3f;
	public void Pause()
	{
		AnimationTools.Pause(GetComponent<Animation>());
	}
	
	public void Resume()
	{
		AnimationTools.Resume(GetComponent<Animation>());
	}
	
	public void PhaseComplete()
	{
		if(OnAnimcomplete != null)
		{
			OnAnimcomplete();
		}
	}
	
	public void CollectReward()
	{	
         // Moves the reward through the path nodes in world space over the full duration, then
         // sends HandleRewardCollected to this GameObject. The path needs at least one node,
         // because the rotation reads the last one.
         iTween.MoveTo(reward, iTween.Hash(
            "time", rewardCollectionDuration,
            "path", collectionPathNulls,
            "isLocal", false,
            "easeType", iTween.EaseType.easeInCubic,
            "onCompleteTarget", gameObject,
            "onComplete", "HandleRewardCollected"
        ));

        iTween.RotateTo(reward, iTween.Hash(
            "time", rewardCollectionDuration,
            "rotation", collectionPathNulls[collectionPathNulls.Length - 1].transform.eulerAngles
        ));

        // Shrinking runs only in the final quarter. Example: a duration of 1 and a scale of 0.3
        // reduce the reward to 30% between 0.75 and 1 second.
        iTween.ScaleTo(reward, iTween.Hash(
            "time", rewardCollectionDuration*0.25f,
            "delay", rewardCollectionDuration*0.75f,
            "scale", reward.transform.localScale * rewardCollectedScale,
            "easeType", iTween.EaseType.easeInCubic
        ));
	}
}
