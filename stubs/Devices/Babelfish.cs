// Stand-in for the Babelfish device-language plug-in: the device's languages are the host's UI culture.
using System.Collections.Generic;
using System.Globalization;

/// <summary>One preferred language, from a tag like "es-419" or "zh-Hant-HK": language "es", code "419" (the tag's last part), region "HK" (when that part is two letters).</summary>
public class BabelfishLanguage
{
	public string language = "", code = "", region = "";
}

public static class Babelfish
{
	/// <summary>The host's UI culture as the one preferred language; none for the invariant culture.</summary>
	public static List<BabelfishLanguage> GetAllLanguages()
	{
		var list = new List<BabelfishLanguage>();
		string tag = CultureInfo.CurrentUICulture.Name;
		if (string.IsNullOrEmpty(tag)) return list;
		string[] parts = tag.Split('-');
		var lang = new BabelfishLanguage { language = parts[0] };
		if (parts.Length > 1)
		{
			lang.code = parts[parts.Length - 1];
			if (lang.code.Length == 2 && char.IsLetter(lang.code[0])) lang.region = lang.code.ToUpperInvariant();
		}
		list.Add(lang);
		return list;
	}
}
