using UnityEngine;

/// <summary>
/// Clips live in Resources/Sounds: spoken ones under the language's folder (Sounds/en/...), the
/// others directly in Sounds.
/// </summary>
public static class LanguageAudio
{
	/// <summary>
	/// Looks in the current language's folder first when language_first is set, else in the
	/// language-free folder first; either way the other folder is tried next. Null when neither
	/// has the clip.
	/// </summary>
	public static AudioClip GetSoundByName(string name, bool language_first = false)
	{
		string common = "Sounds/" + name;
		string local = "Sounds/" + Languages.GetLanguage().ToString() + "/" + name;
		AudioClip clip = Resources.Load<AudioClip>(language_first ? local : common);
		if (clip == null)
			clip = Resources.Load<AudioClip>(language_first ? common : local);
		return clip;
	}
}
