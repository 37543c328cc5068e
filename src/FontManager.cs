/*
 * Maps language names to font resource names for regular and title styles, and loads the matching
 * UIFont prefab from Resources on request. Awake fills both tables from the two inspector arrays,
 * whose entries must follow a fixed order of twelve languages. It also stores the instance in the
 * static dis field so other scripts can reach it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FontManager : MonoBehaviour
{
	public enum FontType
	{
		Regular,
		Title
	}

	public static FontManager dis;
	public GameObject NGUIROOT;
	public Transition transCam;
	public string[] regularFonts;
	public string[] titleFonts;

	private Dictionary<string, string> regFont;

	private Dictionary<string, string> titleFont;

	void OnApplicationPause(bool isPause)
	{
	}

	void Awake()
	{
		dis = gameObject.GetComponent<FontManager>();
		regFont = new Dictionary<string, string>();
		titleFont = new Dictionary<string, string>();
		// Indexes 0 to 11 are read by position, so each array needs at least twelve entries or
		// Awake throws IndexOutOfRangeException.
		regFont.Add("English", regularFonts[0]);
		regFont.Add("French", regularFonts[1]);
		regFont.Add("Spanish", regularFonts[2]);
		regFont.Add("Chinese", regularFonts[3]);
		regFont.Add("Portuguese", regularFonts[4]);
		regFont.Add("Italian", regularFonts[5]);
		regFont.Add("German", regularFonts[6]);
		regFont.Add("Russian", regularFonts[7]);
		regFont.Add("Thai", regularFonts[8]);
		regFont.Add("Korean", regularFonts[9]);
		regFont.Add("ChineseSimplified", regularFonts[10]);
		regFont.Add("ChineseTraditional", regularFonts[11]);
		titleFont.Add("English", titleFonts[0]);
		titleFont.Add("French", titleFonts[1]);
		titleFont.Add("Spanish", titleFonts[2]);
		titleFont.Add("Chinese", titleFonts[3]);
		titleFont.Add("Portuguese", titleFonts[4]);
		titleFont.Add("Italian", titleFonts[5]);
		titleFont.Add("German", titleFonts[6]);
		titleFont.Add("Russian", titleFonts[7]);
		titleFont.Add("Thai", titleFonts[8]);
		titleFont.Add("Korean", titleFonts[9]);
		titleFont.Add("ChineseSimplified", titleFonts[10]);
		titleFont.Add("ChineseTraditional", titleFonts[11]);
	}

	private void Start()
	{
	}

	public UIFont GetFont(FontType type, string language)
	{
		// A failed TryGetValue sets fontName to null, so the check below falls back to the first
		// regular font; an unlisted language such as Dutch ends up there.
		string fontName = regularFonts[0];
		switch (type)
		{
		case FontType.Regular:
			if (regFont.TryGetValue(language, out fontName))
			{
				fontName = regFont[language];
			}
			break;
		case FontType.Title:
			if (titleFont.TryGetValue(language, out fontName))
			{
				fontName = titleFont[language];
			}
			break;
		}

		if (fontName == null)
		{
			fontName = regularFonts[0];
		}

		GameObject fontPrefab = (GameObject)Resources.Load("Fonts/" + fontName);
		return fontPrefab.GetComponent<UIFont>();
	}

	private IEnumerator delayInit()
	{
		transCam.transitionCamera.enabled = true;
		yield return new WaitForFixedUpdate();
		transCam.transitionCamera.enabled = false;
	}
}
