// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture), UIAtlas, UIFont, UIPanel and UIRoot: the state the game sets and reads back.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
	public Vector2 localSize { get { return new Vector2(width, height); } }

	/// <summary>Snaps the widget to whole pixels.</summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
	}
}

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent }

	string mText = "";
	public string text { get { return mText; } set { mText = value ?? ""; } }
	public UIFont font;
	public int maxLineCount;
	public Overflow overflowMethod = Overflow.ShrinkContent;
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName = "";
}

public class UITexture : UIWidget
{
	public Texture mainTexture;

	/// <summary>Sizes the widget to its texture, then snaps it to whole pixels.</summary>
	public override void MakePixelPerfect()
	{
		if (mainTexture != null) { width = mainTexture.width; height = mainTexture.height; }
		base.MakePixelPerfect();
	}
}

public class UIAtlas : MonoBehaviour { }

public class UIFont : MonoBehaviour { }

public class UIPanel : MonoBehaviour
{
	/// <summary>x, y: the clip centre relative to the panel's position; z, w: the clip size.</summary>
	public Vector4 clipRange;
	/// <summary>Multiplies the alpha of the panel's widgets (TweenAlpha on a panel sets it).</summary>
	public float alpha = 1f;
	public Transform cachedTransform { get { return transform; } }
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}
