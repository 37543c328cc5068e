/*
 * Init switches its camera on and DeInit switches it off.
 */
using System;
using UnityEngine;

public class CelebrateScene : MonoBehaviour
{
	public Camera celebCam;

	public event Action ShowComplete;

	void Start()
	{
	}

	public void Init()
	{
		celebCam.enabled = true;
	}

	public void DeInit()
	{
		celebCam.enabled = false;
	}

}
