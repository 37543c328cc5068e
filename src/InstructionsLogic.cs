/*
 * State with no behavior beyond the base class's Init and DeInit.
 */
using UnityEngine;

public class InstructionsLogic : StateBase
{
	protected override void Init()
	{
		base.Init ();
	}

	protected override void DeInit ()
	{
		base.DeInit ();
	}

}
