/*
 * Picks the app's language once at Awake and writes it to Localization.instance.currentLanguage.
 * It starts from the device language, keeping eleven listed languages by their enum names and
 * mapping all others to English. The randomLanguage flag replaces that with one of twelve
 * languages at random. Babelfish's first language entry can then set the Latin American flag or
 * force traditional Chinese.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageSet : MonoBehaviour
{
	public bool randomLanguage;

	private void Awake()
	{
		string language;
		switch (Application.systemLanguage)
		{
		case SystemLanguage.Portuguese:
			language = SystemLanguage.Portuguese.ToString();
			break;
		case SystemLanguage.Spanish:
			language = SystemLanguage.Spanish.ToString();
			break;
		case SystemLanguage.German:
			language = SystemLanguage.German.ToString();
			break;
		case SystemLanguage.French:
			language = SystemLanguage.French.ToString();
			break;
		case SystemLanguage.Italian:
			language = SystemLanguage.Italian.ToString();
			break;
		case SystemLanguage.Chinese:
			language = SystemLanguage.Chinese.ToString();
			break;
		case SystemLanguage.Russian:
			language = SystemLanguage.Russian.ToString();
			break;
		case SystemLanguage.Thai:
			language = SystemLanguage.Thai.ToString();
			break;
		case SystemLanguage.Korean:
			language = SystemLanguage.Korean.ToString();
			break;
		case SystemLanguage.ChineseSimplified:
			language = SystemLanguage.ChineseSimplified.ToString();
			break;
		case SystemLanguage.ChineseTraditional:
			language = "ChineseTraditional";
			break;
		default:
			language = SystemLanguage.English.ToString();
			break;
		}

		if (randomLanguage)
		{
			// Random.Range with int arguments excludes the upper bound, so 0 to 11 covers all
			// twelve cases and every draw assigns a language.
			switch (Random.Range(0, 12))
			{
			case 0:
				language = SystemLanguage.Portuguese.ToString();
				break;
			case 1:
				language = SystemLanguage.Spanish.ToString();
				break;
			case 2:
				language = SystemLanguage.German.ToString();
				break;
			case 3:
				language = SystemLanguage.French.ToString();
				break;
			case 4:
				language = SystemLanguage.Italian.ToString();
				break;
			case 5:
				language = SystemLanguage.Chinese.ToString();
				break;
			case 6:
				language = SystemLanguage.Russian.ToString();
				break;
			case 7:
				language = SystemLanguage.Thai.ToString();
				break;
			case 8:
				language = SystemLanguage.Korean.ToString();
				break;
			case 9:
				language = SystemLanguage.English.ToString();
				break;
			case 10:
				language = SystemLanguage.ChineseSimplified.ToString();
				break;
			case 11:
				language = SystemLanguage.ChineseTraditional.ToString();
				break;
			}
		}

		List<BabelfishLanguage> allLanguages = Babelfish.GetAllLanguages();
		// The count check avoids reading the first entry of an empty list.
		if (allLanguages.Count > 0 && allLanguages[0].code == "419")
		{
			Localization.instance.isLatinAmerican = true;
		}
		// This runs after both earlier choices, so a Hong Kong region overrides the device
		// language and the random pick.
		if (allLanguages.Count > 0 && allLanguages[0].region == "HK")
		{
			language = "ChineseTraditional";
		}

		Localization.instance.currentLanguage = language;
	}
}
