/*
 * Holds a character's camera, animations and event relay; with hackDelay set, it reports the intro
 * finished once the character animation has started and then stopped.
 */
using UnityEngine;
using System.Collections;

public class CharRef : MonoBehaviour
{
	public Camera daCamera;
	public Animation characterAnim;
	public Animation cameraAnim;
	public CharAnimationEvents charEvents;
	public bool hackDelay;

	private void Start()
	{
		if (hackDelay)
		{
			StartCoroutine(waitForEnd());
		}
	}

	IEnumerator waitForEnd()
	{
		while (!characterAnim.isPlaying)
		{
			yield return 0;
		}
		while (characterAnim.isPlaying)
		{
			yield return 0;
		}
		
		charEvents.OnFinishedIntro();
	}
}
