/*
 * Each frame copies the public alpha onto the UISprite on this GameObject, writing only when they
 * differ.
 */
using UnityEngine;

public class AlphaAnimationBridgeSprite : MonoBehaviour
{
	private UISprite _sprite;
	public float alpha = 1f;
	
	private void Awake()
	{
		_sprite = GetComponent<UISprite>();
	}
	
	private void Update()
	{
		if(_sprite.alpha != alpha)
		{
			_sprite.alpha = alpha;
		}
	}
}
