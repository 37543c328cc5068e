/*
 * Marks the object in the scene view with a wire sphere of the set color and radius.
 */
using UnityEngine;

public class GizmoDisplay : MonoBehaviour
{
	public Color color = Color.cyan;

	public float size = 1f;

	private void OnDrawGizmos()
	{
		Gizmos.color = color;
		Gizmos.DrawWireSphere(base.transform.position, size);
	}
}
