/*
 * Each frame writes alpha into the colour of the UITexture on this GameObject, keeping its RGB,
 * whether or not it changed.
 */
using UnityEngine;

public class AlphaAnimationBridgeTexture : MonoBehaviour
{
	private UITexture _texture;
	public float alpha = 1f;
	
	private void Awake()
	{
		_texture = GetComponent<UITexture>();
	}
	
	private void Update()
	{
		Color col = _texture.color;
		col.a = alpha;
		_texture.color = col;
	}
}
