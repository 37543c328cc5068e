/*
 * Drives one sticker book on the shelf. Init checks the current brusher's sticker unlocks to
 * decide whether the book is locked, shows the lock item, sets the cover saturation, and rewinds
 * the animations to the closed pose. BookSelected plays the cover opening, waits for it to finish,
 * raises OnOpeningAnimationComplete and then parks on the first frame of the page-forward clip.
 * Deinit stops pending coroutines and disables the collider so the book cannot be tapped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Saturation))]
public class BookObject : MonoBehaviour
{
	public int id;

	public float extraOffset;
	public float overlapAngle;

	public GameObject actualCover;
	public GameObject coverObject;
	public GameObject pageObject;
	public event System.Action OnOpeningAnimationComplete;
	public string openingAnimation = "cover_open";
	public string pageForwardAnimation = "page_forward";
	public string pageBackwardAnimation = "page_back";
	public string bookOpenSFX;

	public Character character;
	public bool isLocked;
	public GameObject lockItem;
	Saturation _saturation;

	void Awake ()
	{
		_saturation = GetComponent<Saturation>();
	}

	void Start ()
	{

	}
	
	public void Init ()
	{
		// The book starts locked. Any earned sticker whose character maps to this book's id
		// unlocks it, and the loop stops at the first match.
		isLocked = true;
		GetComponent <Collider> ().enabled = true;
		for(int i=0; i<Data.Runtime.currentBrusher.stickerUnlocks.Count; i++)
		{
			int bookId = ImageManager.GetStickerBookId (Data.Runtime.currentBrusher.stickerUnlocks [i].character);

			if (bookId == (int)character)
			{
				isLocked = false;
				break;
			}
		}

		ToggleLock (isLocked);

		ResetBook ();
	}

	public void Deinit ()
	{
		StopAllCoroutines ();
		GetComponent <Collider> ().enabled = false;
		ResetBook ();
	}

	public void BookSelected ()
	{
		if(isLocked)
		{
			Debug.LogWarning ("Book " + id + "is locked!");
			return;
		}
		if (openingAnimation != null)
			PlayOpeningAnimation ();

		// The collider is disabled so repeated taps cannot restart the opening, and Init turns it
		// back on.
		GetComponent <Collider> ().enabled = false;
	}

	//Reset book to its closed state
	public void ResetBook ()
	{
		StartCoroutine (ResetWait ());
	}

	IEnumerator ResetWait ()
	{
		// Each clip is frozen at its start and played for one frame in turn: page, then cover,
		// then "closed". The clip sampled last sets the final pose.
		GetComponent<Animation>()[pageForwardAnimation].normalizedTime = 0;
		GetComponent<Animation>()[pageForwardAnimation].speed = 0;
		yield return null;
		GetComponent<Animation>().Play (pageForwardAnimation);
		yield return null;
		GetComponent<Animation>()[openingAnimation].normalizedTime = 0;
		GetComponent<Animation>()[openingAnimation].speed = 0;
		yield return null;
		GetComponent<Animation>().Play (openingAnimation);
		yield return null;
		GetComponent<Animation>()["closed"].normalizedTime = 0;
		GetComponent<Animation>()["closed"].speed = 0;
		yield return null;
		GetComponent<Animation>().Play ("closed");
	}

	void ToggleLock (bool toggle)
	{
		lockItem.SetActive (toggle);
		this._saturation.saturationMaterial = this.actualCover.GetComponent<Renderer> ().materials;
		// Locked books get saturation 0 and unlocked ones get 1.
		this._saturation.saturationAmount = toggle ? 0 : 1;
	}

	void PlayOpeningAnimation ()
	{
		GetComponent<Animation>().enabled = true;
		AudioController.Play(bookOpenSFX);
		GetComponent<Animation>()[openingAnimation].speed = 0.75f;
		GetComponent<Animation>().Play(openingAnimation);
		StartCoroutine(WaitForAnimationComplete());
	}

	IEnumerator WaitForAnimationComplete ()
	{
		// Polls every frame until no clip is playing, and only then notifies listeners.
		while(this.GetComponent<Animation>().isPlaying)
		{
			yield return null;
		}
		if (OnOpeningAnimationComplete != null) {
			OnOpeningAnimationComplete ();
		}

		GetComponent<Animation>()[pageForwardAnimation].normalizedTime = 0;
		GetComponent<Animation>()[pageForwardAnimation].speed = 0;
		GetComponent<Animation>().Play (pageForwardAnimation);
	}

}
