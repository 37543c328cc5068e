/*
 * On-screen debug console. Add prepends text to a string shown in a translucent scrollable box
 * over the left half of the screen, and a Clear button empties it. Awake publishes the instance in
 * the static log field and sets a ready flag.
 */
using UnityEngine;

public class DevCon : MonoBehaviour 
{
    

    [HideInInspector]
    public Vector2 scrollPosition;
    private string longString = string.Empty;
    private GUIStyle debugStyle;

    public static DevCon log;

	// Use this for initialization
	void Awake () 
    {
        log = gameObject.GetComponent<DevCon>();
        Data.Runtime.devConReady = true;
        InitStyle();
	}

    void OnGUI()
    {
        // GUI.skin may only be read inside OnGUI, so the box style is built lazily on the first
        // call.
        if (debugStyle == null)
        {
            debugStyle = new GUIStyle(GUI.skin.box);
            debugStyle.normal.background = MakeTex(2, 2, new Color(0.2f, 0.2f, 0.4f, 0.5f));
        }

        GUILayout.BeginArea(new Rect(0, 0, Screen.width * 0.5f, Screen.height * 0.8f), debugStyle);
        scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(Screen.width * 0.4f), GUILayout.Height(Screen.height * 0.8f));
            GUILayout.Label(longString);
        GUILayout.EndScrollView();
        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(Screen.width * 0.4f, 0, Screen.width * 0.1f, Screen.height * 0.1f), debugStyle);
            if (GUILayout.Button("Clear"))
            {
                longString = string.Empty;
            }
        GUILayout.EndArea();
    }

    private void InitStyle()
    {
    }

    /// <summary>
    /// Returns a width by height texture filled with one colour, used as the box background.
    /// </summary>
    private Texture2D MakeTex(int width, int height, Color col)
    {
        Color[] pix = new Color[width * height];
        for (int i = 0; i < pix.Length; ++i)
        {
            pix[i] = col;
        }
        Texture2D result = new Texture2D(width, height);
        result.SetPixels(pix);
        result.Apply();
        return result;
    }

    public void Clear()
    {
        longString = string.Empty;
    }

    public void Add(string what)
    {
        // The newest text goes on top, followed by a newline.
        longString = what + "\n" + longString;
    }
}
