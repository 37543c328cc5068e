using System.Collections.Generic;
using UnityEngine;

public class LanguageSet : MonoBehaviour
{
	public bool randomLanguage;

	private void Awake()
	{
		string text;
		switch (Application.systemLanguage)
		{
		case SystemLanguage.Portuguese:
			text = SystemLanguage.Portuguese.ToString();
			break;
		case SystemLanguage.Spanish:
			text = SystemLanguage.Spanish.ToString();
			break;
		case SystemLanguage.German:
			text = SystemLanguage.German.ToString();
			break;
		case SystemLanguage.French:
			text = SystemLanguage.French.ToString();
			break;
		case SystemLanguage.Italian:
			text = SystemLanguage.Italian.ToString();
			break;
		case SystemLanguage.Chinese:
			text = SystemLanguage.Chinese.ToString();
			break;
		case SystemLanguage.Russian:
			text = SystemLanguage.Russian.ToString();
			break;
		case SystemLanguage.Thai:
			text = SystemLanguage.Thai.ToString();
			break;
		case SystemLanguage.Korean:
			text = SystemLanguage.Korean.ToString();
			break;
		case SystemLanguage.ChineseSimplified:
			text = SystemLanguage.ChineseSimplified.ToString();
			break;
		case SystemLanguage.ChineseTraditional:
			text = "ChineseTraditional";
			break;
		default:
			text = SystemLanguage.English.ToString();
			break;
		}

		if (randomLanguage)
		{
			switch (Random.Range(0, 12))
			{
			case 0:
				text = SystemLanguage.Portuguese.ToString();
				break;
			case 1:
				text = SystemLanguage.Spanish.ToString();
				break;
			case 2:
				text = SystemLanguage.German.ToString();
				break;
			case 3:
				text = SystemLanguage.French.ToString();
				break;
			case 4:
				text = SystemLanguage.Italian.ToString();
				break;
			case 5:
				text = SystemLanguage.Chinese.ToString();
				break;
			case 6:
				text = SystemLanguage.Russian.ToString();
				break;
			case 7:
				text = SystemLanguage.Thai.ToString();
				break;
			case 8:
				text = SystemLanguage.Korean.ToString();
				break;
			case 9:
				text = SystemLanguage.English.ToString();
				break;
			case 10:
				text = SystemLanguage.ChineseSimplified.ToString();
				break;
			case 11:
				text = SystemLanguage.ChineseTraditional.ToString();
				break;
			}
		}

		List<BabelfishLanguage> allLanguages = Babelfish.GetAllLanguages();
		if (allLanguages.Count > 0 && allLanguages[0].code == "419")
		{
			Localization.instance.isLatinAmerican = true;
		}
		if (allLanguages.Count > 0 && allLanguages[0].region == "HK")
		{
			text = "ChineseTraditional";
		}

		Localization.instance.currentLanguage = text;
	}
}
