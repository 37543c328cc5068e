/*
 * Formats its label's text once at Awake, passing the running engine version as argument 0.
 */
using UnityEngine;

public class UnityDynamicVersion : MonoBehaviour
{
	private void Awake()
	{
		UILabel label = GetComponent<UILabel>();
		label.text = string.Format(label.text, Application.unityVersion);
	}
}
