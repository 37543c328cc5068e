/*
 * Sets its label's font to the one FontManager returns for its style and the current language,
 * after waiting frame by frame for the localization instance to exist.
 */
using System.Collections;
using UnityEngine;

public class LocalizeFont : MonoBehaviour
{
	public FontManager.FontType style;

	private UILabel disLabel;

	private IEnumerator Start()
	{
		while (Localization.instance == null)
		{
			yield return null;
		}
		disLabel = gameObject.GetComponent<UILabel>();
		if (Localization.instance != null)
		{
			OnLocalize();
		}
	}

	private void OnLocalize()
	{
		if (Localization.instance != null)
		{
			disLabel.font = FontManager.dis.GetFont(style, Localization.instance.currentLanguage);
		}
	}
}
