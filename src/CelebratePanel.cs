/*
 * Base for the celebration phase panels. On show it lets the subclass set its visuals, fades in,
 * restores the reward's saved transform and replays the panel's animation from the start. Awake
 * copies the reward path settings into animEvents and saves the reward's starting transform. When
 * animEvents reports the animation complete, OnPhaseComplete is raised 0.1 seconds later.
 */
using UnityEngine;
using System.Collections;

public abstract class CelebratePanel : GuiPanel
{
	public event System.Action OnPhaseComplete;
	
	private TransformCache _rewardTransformCache = new TransformCache();
	public GuiButton okButton;
	public Transform[] collectionPathNulls;
	public GameObject reward;
	public float rewardCollectionDuration = 1f;
	public float rewardCollectedScale = 0.3f;
	public ParticleSystem rewardSplashParticleSystem;
	public CelebrateAnimEvents animEvents;
	private Animation _animation;


    private void Awake()
    {
        animEvents.collectionPathNulls = collectionPathNulls;
        animEvents.reward = reward;
        animEvents.rewardCollectionDuration = rewardCollectionDuration;
        animEvents.rewardCollectedScale = rewardCollectedScale;

        _animation = GetComponent<Animation>();
        // Saved once, before any collection moves or scales the reward, so every show starts from
        // the authored placement.
        TransformTools.Save(reward.transform, ref _rewardTransformCache);
    }
    
    /// <summary>
    /// Plays the splash, then moves the reward far off to local 999 on each axis rather than
    /// disabling it, and resumes the paused animation; ResetReward brings the reward back on the
    /// next show.
    /// </summary>
    private void HandleRewardCollected()
    {
        rewardSplashParticleSystem.Play();
        reward.transform.localPosition = Vector3.one * 999f;
        animEvents.Resume();
    }
	
	protected override void OnShown ()
	{
		SetVisuals();
		Fade(0f, 1f, 0.5f, 0.1f);
		ResetReward();
		AnimationTools.Rewind(_animation);
		_animation.Play();
        // Subscribed on show and removed on hide, so repeated showings keep a single handler
        // attached.
        animEvents.OnAnimcomplete += HandleOnAnimcomplete;
    }

    protected override void OnHidden()
    {
        animEvents.OnAnimcomplete -= HandleOnAnimcomplete;
    }

    private void ResetReward()
    {
		TransformTools.Apply(reward.transform, _rewardTransformCache);
    }
	
	private void HandleOnAnimcomplete()
	{
		StartCoroutine(CompletingPhase());
	}
	
	private IEnumerator CompletingPhase()
	{
		yield return new WaitForSeconds(0.1f);
		if(OnPhaseComplete != null)
		{
			OnPhaseComplete();
		}
	}
	
	void OnDrawGizmos()
	{
		iTween.DrawPath(collectionPathNulls);
	}
	
	public abstract void SetVisuals();
}
