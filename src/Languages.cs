using UnityEngine;

/// <summary>
/// The current language: the saved one, else the system's (English when the game lacks it).
/// </summary>
public class Languages
{
	// Members are the flag sprite names LangButton parses.
	public enum Language { en, fr, ge, pt, ru, sp }

	public delegate void LangCallback(Language lang);
	public static event LangCallback OnLangChange;

	public static Languages Instance;

	const string KEY = "Language";
	// Column names of the strings CSV, in the order of Language.
	static readonly string[] names = { "English", "French", "German", "Portuguese", "Russian", "Spanish" };
	static Language current = Language.en;

	public static void Init()
	{
		int saved = PlayerPrefs.GetInt(KEY, -1);
		if (System.Enum.IsDefined(typeof(Language), saved))
			current = (Language)saved;
		else
			current = FromSystem(Application.systemLanguage);
		Instance = new Languages();
	}

	static Language FromSystem(SystemLanguage lang)
	{
		switch (lang)
		{
			case SystemLanguage.French: return Language.fr;
			case SystemLanguage.German: return Language.ge;
			case SystemLanguage.Portuguese: return Language.pt;
			case SystemLanguage.Russian: return Language.ru;
			case SystemLanguage.Spanish: return Language.sp;
			default: return Language.en;
		}
	}

	public static Language GetLanguage()
	{
		return current;
	}

	public static void SetLanguage(Language lang)
	{
		current = lang;
		PlayerPrefs.SetInt(KEY, (int)lang);
		PlayerPrefs.Save();
		if (OnLangChange != null)
			OnLangChange(lang);
	}

	public string GetLanguageName()
	{
		return names[(int)current];
	}
}
