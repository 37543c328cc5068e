/*
 * Draws an immediate-mode button that flips the target's active state on each click.
 */
using UnityEngine;

public class ToggleGameobject : MonoBehaviour
{
	public GameObject target;

	private void OnGUI()
	{
		if (GUILayout.Button("Toggle"))
		{
			target.SetActive(!target.activeSelf);
		}
	}
}
