using UnityEngine;

/// <summary>
/// Sound, music and vibration settings, saved in PlayerPrefs (1 on, 0 off; on when never saved).
/// Words follow the sounds setting.
/// </summary>
public static class GameSettings
{
	const string MUSIC = "Music";
	const string SOUNDS = "Sounds";
	const string VIBRO = "Vibro";

	static bool music = true;
	static bool sounds = true;
	static bool vibro = true;

	static float music_vol = 1f;
	static float sounds_vol = 1f;
	static float words_vol = 1f;

	public static void UpdateSettings()
	{
		music = PlayerPrefs.GetInt(MUSIC, 1) == 1;
		sounds = PlayerPrefs.GetInt(SOUNDS, 1) == 1;
		vibro = PlayerPrefs.GetInt(VIBRO, 1) == 1;
	}

	public static bool IsMusicEnabled() { return music; }
	public static bool IsSoundsEnabled() { return sounds; }
	public static bool IsVibroEnabled() { return vibro; }
	public static bool IsWordsEnabled() { return sounds; }

	public static void EnableMusic(bool enable)
	{
		music = enable;
		Save(MUSIC, enable);
		AudioController.EnableMusic(enable);
	}

	public static void EnableSounds(bool enable)
	{
		sounds = enable;
		Save(SOUNDS, enable);
		AudioController.EnableSounds(enable);
		AudioController.EnableWords(enable);
	}

	public static void EnableVibro(bool enable)
	{
		vibro = enable;
		Save(VIBRO, enable);
	}

	static void Save(string key, bool enable)
	{
		PlayerPrefs.SetInt(key, enable ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static float GetMusicVol() { return music_vol; }
	public static float GetSoundsVol() { return sounds_vol; }
	public static float GetWordsVol() { return words_vol; }

	/// <summary>
	/// The music plays at master * vol; for example (1, 0.5) halves it.
	/// </summary>
	public static void SetMusicVol(float master, float vol)
	{
		music_vol = master * vol;
		AudioController.SetMusicVolume(music_vol);
	}
}
