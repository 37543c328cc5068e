/*
 * The shelf of book covers: each child of this object is one cover, holding its book. Init
 * focuses the first cover and lines the covers up one spacing apart with the focused one in the
 * middle; ShowNext and ShowPrevious move the focus one cover along (not past either end) and slide
 * the row so the focused cover comes to the middle. FocusSelectedBook moves the other covers off
 * to the sides, leaving the opened book alone in view.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoverFlow : MonoBehaviour
{
	public float spacing = 300f;
	public float moveTime = 0.3f;

	private List<Transform> _covers = new List<Transform>();
	private int _focusedIndex;

	public List<Transform> covers
	{
		get { return _covers; }
	}

	public GameObject focusedItem
	{
		get { return _covers[_focusedIndex].gameObject; }
	}

	void Awake()
	{
		foreach (Transform child in this.transform)
		{
			_covers.Add(child);
		}
	}

	public void Init()
	{
		_focusedIndex = 0;
		for (int a = 0; a < _covers.Count; a++)
		{
			_covers[a].localPosition = new Vector3(a * spacing, 0, 0);
		}
	}

	public void ShowNext()
	{
		Show(_focusedIndex + 1);
	}

	public void ShowPrevious()
	{
		Show(_focusedIndex - 1);
	}

	public void FocusSelectedBook()
	{
		for (int a = 0; a < _covers.Count; a++)
		{
			if (a != _focusedIndex)
			{
				MoveTo(a, new Vector3((a < _focusedIndex ? -10 : 10) * spacing, 0, 0));
			}
		}
	}

	void Show(int index)
	{
		if (index < 0 || index >= _covers.Count)
		{
			return;
		}
		_focusedIndex = index;
		for (int a = 0; a < _covers.Count; a++)
		{
			MoveTo(a, new Vector3((a - _focusedIndex) * spacing, 0, 0));
		}
	}

	void MoveTo(int index, Vector3 localPosition)
	{
		iTween.MoveTo(_covers[index].gameObject, iTween.Hash("position", localPosition, "islocal", true, "time", moveTime));
	}
}
