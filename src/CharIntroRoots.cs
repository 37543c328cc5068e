/*
 * Starts and stops marker listening on every character root, and records in isReady whether any
 * root has reported a character ready since the last Listen or Ignore call.
 */
using UnityEngine;
using System;

public class CharIntroRoots : Singleton<CharIntroRoots>
{
	public CharacterRoot[] roots;
	public Boolean isReady = false;

	private void Awake()
	{
		RegisterSingleton(this);
	}
	
	public void Listen()
	{
		isReady = false;
		for (int i = 0; i < roots.Length; i++)
		{
			roots[i].StartListening();
			// Unsubscribing first stops repeated Listen calls from adding the handler twice.
			roots[i].OnCharReady -= HandleOnCharReady;
			roots[i].OnCharReady += HandleOnCharReady;
		}
	}

	private void HandleOnCharReady()
	{
		isReady = true;
	}

	public void Ignore()
	{
		isReady = false;
		for (int i = 0; i < roots.Length; i++)
		{
			roots[i].StopListening();
		}
	}
}
