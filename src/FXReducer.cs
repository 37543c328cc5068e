/*
 * Exposes an emit count and a particle cap as inspector fields, both defaulting to -1.
 */
using UnityEngine;

public class FXReducer : MonoBehaviour
{
	public float newEmitCount = -1f;

	public int maxParticles = -1;

	private void Start()
	{
	}
}
