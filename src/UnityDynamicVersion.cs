using UnityEngine;

public class UnityDynamicVersion : MonoBehaviour
{
	private void Awake()
	{
		UILabel component = base.GetComponent<UILabel>();
		string text = component.text;
		string unityVersion = Application.unityVersion;
		component.text = string.Format(text, unityVersion);
	}
}
