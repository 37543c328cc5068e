/*
 * Each frame offsets the eye material's main texture by ten times the local x and z position.
 */
using UnityEngine;

public class CharacterEyeController : MonoBehaviour 
{
	public Material eyeMaterial;

	void Update () 
	{
		eyeMaterial.mainTextureOffset = new Vector2(transform.localPosition.x * 10, transform.localPosition.z * 10);
	}
}
