using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The app's state machine. Its states are its StateBase children, each named as in AppStates.
/// ChangeState leaves the current state (DeInit), records it in history and enters the new one
/// (Init); GoToPreviousState goes back to the last recorded state.
/// </summary>
public class DalvarenFSM : MonoBehaviour
{
	public StateBase current { get; private set; }

	public Stack<StateBase> history = new Stack<StateBase>();

	private void Awake()
	{
		foreach (StateBase state in GetComponentsInChildren<StateBase>(true))
		{
			state.fsm = this;
		}
	}

	/// <summary>Enters Initialize a frame after start, once every other object of the scene has started.</summary>
	private IEnumerator Start()
	{
		yield return null;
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
