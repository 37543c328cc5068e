/*
 * Raises VideoSkipEvent when OnSkipVideo is called, and drops all subscribers when the object is
 * destroyed.
 */
using System;
using UnityEngine;

public class VideoSkip : MonoBehaviour
{
	public Action VideoSkipEvent;

	protected void OnDestroy()
	{
		VideoSkipEvent = null;
	}

	public void OnSkipVideo()
	{
		if (VideoSkipEvent != null)
		{
			VideoSkipEvent();
		}
	}
}
