/*
 * updateTracking shows or hides every Renderer on this object and its children to match the
 * tracking state passed in. Start only logs.
 */
using UnityEngine;

public class CallBackRender : MonoBehaviour {
	
	public GameObject marker;
	bool callbackSet;
	// Use this for initialization
	void Start () {
		Debug.Log("CallBackRenderer");
		if (!callbackSet)
		{
			Debug.Log("setting callback CallBackRenderer");
		}
	}

	public void updateTracking(bool isTracking )
	{
		Debug.Log("CallBackRenderer Update tracker " + isTracking );
		// The renderers are gathered on every call, so children added later are included.
		Renderer[] myRenderers = GetComponentsInChildren<Renderer>();
		foreach (Renderer r in myRenderers) {
			r.enabled = isTracking;
		}
	}
}
