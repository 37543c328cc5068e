/*
 * Carries only a recursive setting, true by default, and has no behaviour of its own.
 */
using UnityEngine;

public class AssetBundleShaderFix : MonoBehaviour 
{
	public bool recursive = true;
}
