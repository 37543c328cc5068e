using UnityEngine;

public class SetCopyright : MonoBehaviour {
	void Start () {
		GetComponent<UILabel>().text = "©2016 Cytera";
	}
}
