/*
 * Greys out a book cover: every frame it gives each of the cover's materials the saturation
 * amount (0 grey, 1 full colour) as the cover shader's "_Saturation" value.
 */
using UnityEngine;

public class Saturation : MonoBehaviour
{
	public Material[] saturationMaterial;
	public float saturationAmount = 1;

	void Update()
	{
		foreach (Material material in saturationMaterial)
		{
			material.SetFloat("_Saturation", saturationAmount);
		}
	}
}
