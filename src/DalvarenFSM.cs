using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The app's state machine. Its states are its StateBase children, each named as in AppStates.
/// ChangeState leaves the current state (DeInit), records it in history and enters the new one
/// (Init); GoToPreviousState goes back to the last recorded state. It enters Initialize at start.
/// </summary>
public class DalvarenFSM : MonoBehaviour
{
	[HideInInspector]
	public StateBase current;

	public Stack<StateBase> history = new Stack<StateBase>();

	private void Awake()
	{
		foreach (StateBase state in GetComponentsInChildren<StateBase>(true))
		{
			state.fsm = this;
		}
	}

	private void Start()
	{
		ChangeState(AppStates.Initialize);
	}

	public StateBase GetState(string stateName)
	{
		foreach (StateBase state in GetComponentsInChildren<StateBase>(true))
		{
			if (state.name == stateName)
			{
				return state;
			}
		}
		return null;
	}

	public void ChangeState(string stateName)
	{
		StateBase next = GetState(stateName);
		if (next == null)
		{
			Debug.LogError("DalvarenFSM has no state " + stateName);
			return;
		}

		if (current != null)
		{
			current.Exit();
			history.Push(current);
		}
		current = next;
		current.Enter();
	}

	public void GoToPreviousState()
	{
		if (history.Count == 0)
		{
			return;
		}

		StateBase previous = history.Pop();
		if (current != null)
		{
			current.Exit();
		}
		current = previous;
		current.Enter();
	}
}
