/*
 * Each frame copies the public alpha onto the UILabel on this GameObject, writing only when they
 * differ.
 */
using UnityEngine;

public class AlphaAnimationBridgeLabel : MonoBehaviour
{
	private UILabel _label;
	public float alpha = 1f;
	
	private void Awake()
	{
		_label = GetComponent<UILabel>();
	}
	
	private void Update()
	{
		if(_label.alpha != alpha)
		{
			_label.alpha = alpha;
		}
	}
}
