using UnityEngine;

/// <summary>
/// One state of the app's DalvarenFSM. The machine calls Init when it enters the state and DeInit
/// when it leaves; isRunning is true in between.
/// </summary>
public class StateBase : MonoBehaviour
{
	[HideInInspector]
	public DalvarenFSM fsm;

	[HideInInspector]
	public bool isRunning;

	private void Awake()
	{
		if (fsm == null)
		{
			fsm = GetComponentInParent<DalvarenFSM>();
		}
		OnAwake();
	}

	protected virtual void OnAwake()
	{
	}

	protected virtual void Init()
	{
		isRunning = true;
	}

	protected virtual void DeInit()
	{
		isRunning = false;
	}

	public void Enter()
	{
		Init();
	}

	public void Exit()
	{
		DeInit();
	}
}
