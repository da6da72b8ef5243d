/*
 * Central static audio manager for a Unity game. It keeps a reusable pool of AudioSource
 * components on one parent GameObject, plus dedicated sources for music, words and sounds. Play
 * methods look clips up by name through LanguageAudio, apply mute and volume from GameSettings,
 * start playback and register the source in a category list (sounds, music or words), so the
 * Enable, SetVolume and Pause methods can later reach every registered source. Timed sound
 * sequences and music cross-fades run as DOTween sequences, kept in a list so ReleaseStreams can
 * kill them. InitStreams should run before anything creates sources, since CreateSrc adds
 * components to the parent it stores.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public static class AudioController
{
    /// <summary>
    /// An entry of PlaySound's name array that starts with this marker is a pause, and the text
    /// after it is parsed as seconds; for example "||1.5" adds 1.5 s of delay.
    /// </summary>
    private const string PAUSE = @"||";
    private static AudioClip clip;
    /// <summary>
    /// Created lazily by CrossFadeMusic or PlayMusic(String), or replaced by a source passed to
    /// PlayMusic; StopMusic() with no argument stops this one.
    /// </summary>
    private static AudioSource MusicSrc = null;
    private static AudioSource SoundsSrc = null;
    private static AudioSource GameTascksSource = null;
    private static AudioSource GameSoundsSource = null;

    private static GameObject SrcParrent;

    private static string[] GoodWords = {
        "Wonderfull", " GreatJob", "Awesome", "YoureVerySmart"};


    /// <summary>
    /// Sources registered as sounds by PlayStream; StopStream removes them again.
    /// </summary>
    private static List<AudioSource> streams = new List<AudioSource>();
    private static List<AudioSource> words = new List<AudioSource>();
    private static List<AudioSource> musics = new List<AudioSource>();
    
    private static List<String> playlist = new List<String>();
    /// <summary>
    /// Set by DoNotReleaseMusic so the next Release keeps the music list; Release then resets it.
    /// </summary>
    private static bool LeaveMusic = false;
    
    /// <summary>
    /// GetSrc returns the first entry that is not playing and grows the pool when all are busy, so
    /// the pool has no upper size.
    /// </summary>
    private static List<AudioSource> Src = new List<AudioSource>();
    /// <summary>
    /// Default pool size; a saved "StreamsCount" preference overrides it in InitStreams.
    /// </summary>
    private static int streams_count = 6;

    private static AudioSource GetSrc()
    {
        AudioSource value = null;
        // Linear scan of the pool; with 6 sources all playing, a seventh is created and kept. A
        // paused source reports isPlaying as false, so it can be handed out again.
        for (int i = 0; i < Src.Count; ++i)
        {
            if (Src[i].isPlaying == false)
            {
                value = Src[i];
                break;
            }
        }
        if (value == null)
        {
            value = CreateSrc();
            Src.Add(value);
        }

        return value;
    }

    private static AudioSource CreateSrc()
    {
        return SrcParrent.AddComponent<AudioSource>();
    }

    public static void InitStreams(GameObject src_parrent)
    {
        SrcParrent = src_parrent;
        // With a null parent the pool stays empty. Each further call adds another streams_count
        // sources to the existing pool.
        if (SrcParrent == null)
        {
            Debug.Log("AudioSourcePool not found");
            return;
        }
        streams_count = PlayerPrefs.GetInt("StreamsCount", streams_count);
        for (int i = 0; i < streams_count; ++i)
        {
            Src.Add(CreateSrc());
        }
    }


    private static void StopStreams()
    {
        for (int i = 0; i < Src.Count; ++i)
        {
            Src[i].Stop();
        }
    }


    /// <summary>
    /// Live sequences from CrossFadeMusic and PlaySound(String[]); each removes itself when it
    /// ends, and ReleaseStreams kills whatever is left.
    /// </summary>
    private static List<Sequence> _tweens = new List<Sequence>();
    public static void ReleaseStreams()
    {
        // Stops only the pool sources; the dedicated music, words and sound sources keep playing.
        StopStreams();
        for (int i = 0; i < _tweens.Count; ++i)
        {
            // Kill(false) ends a sequence without completing it, so callbacks not yet reached,
            // including queued sounds, never fire.
            _tweens[i].Kill(false);
        }

        _tweens.Clear();
    }

    /// <summary>
    /// Fades the music source to 0 over fade seconds, swaps the clip and restarts it, then fades
    /// back to the volume read at call time; total length is 2 × fade, 1 s for the default. It does
    /// not touch mute or the music list.
    /// </summary>
    public static void CrossFadeMusic(string music, float fade = .5f)
    {
        AudioClip clip = LanguageAudio.GetSoundByName(music, true);
        Sequence fader = DOTween.Sequence();
        _tweens.Add(fader);
        if (MusicSrc == null)
        {
            MusicSrc = CreateSrc();
        }
        float vol = MusicSrc.volume;
        fader.Append(MusicSrc.DOFade(0, fade));
        fader.AppendCallback(() =>
        {
            MusicSrc.clip = clip;
            MusicSrc.Play();
        });

        fader.Append(MusicSrc.DOFade(vol, fade));
        fader.AppendCallback(()=>
        {
            _tweens.Remove(fader);
        });
    }

    /// <summary>
    /// Schedules each clip at a running offset. With ["a" (2 s), "||1", "b"] and interval 0.5, a
    /// starts at 0 and b at 2 + 0.5 + 1 = 3.5 s. Each clip takes a free pool source when its
    /// callback fires.
    /// </summary>
    public static void PlaySound(String[] snd_name, float interval = 0)
    {
        AudioClip[] clips = new AudioClip[snd_name.Length];
        Sequence stack = DOTween.Sequence();

        _tweens.Add(stack);
        float delay = 0;
        stack.OnComplete(() =>
        {
            _tweens.Remove(stack);
        });
        for (var i = 0; i < snd_name.Length; ++i)
        {
            if (snd_name[i].StartsWith(PAUSE, StringComparison.Ordinal))
            {
                float increment = 0;
                // An unparsable number leaves increment at 0, so the marker adds no delay.
                float.TryParse(snd_name[i].Substring(PAUSE.Length), out increment);
                delay += increment;
            }
            else
            {
                clips[i] = LanguageAudio.GetSoundByName(snd_name[i], true);
                // Copied into a local so each closure captures this iteration's clip rather than
                // reading clips[i] through the shared loop variable.
                AudioClip clip = clips[i];
                stack.InsertCallback(delay, () =>
                {
                    if (clip != null)
                        PlayStream(GetSrc(), clip);
                });
                // A missing clip plays nothing and adds no time, so the next entry starts at the
                // same moment.
                if (clips[i] == null)
                {
                    Debug.Log("Sound " + snd_name[i] + " is null");
                }
                else
                {
                    delay += clips[i].length + interval;
                }
            }
        }
    }
    /// <summary>
    /// A passed source replaces the stored music source for all later calls; playback loops through
    /// the overload's default.
    /// </summary>
    public static void PlayMusic(String music, AudioSource Src = null)
    {
        if (Src != null)
        {
            MusicSrc = Src;
        }
        if (MusicSrc == null)
        {
            MusicSrc = CreateSrc();
        }
        AudioClip clip = LanguageAudio.GetSoundByName(music, true);
        PlayMusic(MusicSrc, clip);
    }
    /// <summary>
    /// A passed source replaces the stored sound source for later calls; playback does not loop.
    /// </summary>
    public static void PlayStream(String music, AudioSource Src = null)
    {
        if (Src != null)
        {
            SoundsSrc = Src;
        }
        if (SoundsSrc == null)
        {
            SoundsSrc = CreateSrc();
        }
        AudioClip clip = LanguageAudio.GetSoundByName(music, true);
        PlayStream(SoundsSrc, clip);
    }

    public static void ReleaseWordsStream()
    {
        if (GameSoundsSource != null)
        {
            if (GameSoundsSource.clip != null)
            {
                GameSoundsSource.clip = null;
            }
            StopStream(GameSoundsSource);
            if (SoundsSrc != null)
            {
                // SoundsSrc is stopped only inside this branch, so it keeps playing when no word
                // source was ever created.
                StopStream(SoundsSrc);
            }
        }
        if (GameTascksSource != null)
        {
            if (GameTascksSource.clip != null)
            {
                GameTascksSource.clip = null;
            }
            StopStream(GameTascksSource);
        }
    }

    public static void PlayWords(String word, bool instant = false)
    {
        if (GameSoundsSource == null)
        {
            GameSoundsSource = CreateSrc();
        }
        if (instant)
        {
            // Only when instant is set is the previous word cut first; an unknown word then leaves
            // silence, otherwise it leaves the current word playing.
            StopStream(GameSoundsSource);
        }
        AudioClip clip = LanguageAudio.GetSoundByName(word, true);
        if (clip != null)
        {
            PlayWords(GameSoundsSource, clip);
        }
    }

    public static void PlaySound(String snd_name)
    {
        // Each call takes a free pool source, so overlapping calls play together. An empty name
        // only logs.
        if (snd_name != String.Empty)
        {
            clip = LanguageAudio.GetSoundByName(snd_name, true);
            if (clip != null)
            {
                PlayStream(GetSrc(), clip);
            }
            else
            {
                Debug.LogWarning("AudioClip null " + snd_name);
            }
        }
        else
        {
            Debug.Log("Utils.Play sound called with null argument");
        }
    }

    public static void Init()
    {
    }
    public static void Release()
    {
        // Stops and forgets the registered sources of each category without destroying the
        // components; the pool and dedicated sources stay.
        ReleaseSources(AudioController.streams);
        ReleaseSources(AudioController.words);
        if (LeaveMusic == false)
        {
            ReleaseSources(AudioController.musics);
        }
        LeaveMusic = false;
    }

    public static void DoNotReleaseMusic()
    {
        LeaveMusic = true;
    }


    private static void ReleaseSources(List<AudioSource> sources)
    {
        foreach (AudioSource stream in sources)
        {
            if (stream != null)
            {
                stream.Stop();
            }
        }
        sources.Clear();
    }
    /// <summary>
    /// Resuming unpauses only the sources whose category is enabled, and the rest stay paused;
    /// finished sounds do not play again.
    /// </summary>
    private static void PauseSources(List<AudioSource> sources, bool pause, bool enabled)
    {
        foreach (AudioSource stream in sources)
        {
            if (pause == true)
            {
                stream.Pause();
            }
            else if (enabled == true)
            {
                stream.UnPause();
            }
        }
    }
    public static void Pause(bool pause)
    {
        // Words are not paused here; PauseWords handles them.
        PauseStreams(pause);
        PauseMusics(pause);
    }

    private static void SetVolume(List<AudioSource> sources, float volume)
    {
        // Iterates backwards so RemoveAt does not skip entries; destroyed components compare equal
        // to null in Unity and are pruned.
        for (int i = sources.Count - 1; i >= 0; --i)
        {
            if (sources[i] != null)
            {
                sources[i].volume = volume;
            }
            else
            {
                sources.RemoveAt(i);
            }
        }
    }
    private static void EnableSources(List<AudioSource> sources, bool param)
    {
        foreach (AudioSource stream in sources)
        {
            // Mutes rather than stops, so playback continues silently and becomes audible again
            // when enabled.
            stream.mute = !param;
        }
    }

    public static void PlayStream(AudioSource stream, AudioClip clip = null, bool loop = false)
    {
        // A null clip replays whatever clip the source already holds.
        if (clip != null)
        {
            stream.clip = clip;
        }
        stream.loop = loop;
        // Settings are read once per play; later changes reach this source only through
        // EnableSounds and SetSoundsVolume, via the registration in AddStream.
        stream.mute = !GameSettings.IsSoundsEnabled();
        stream.volume = GameSettings.GetSoundsVol();
        stream.Play();
        AddStream(stream);
    }

    public static void PauseStream(AudioSource stream)
    {
        stream.Pause();
    }

    public static void StopStream(AudioSource stream)
    {
        stream.Stop();
        // Unregistering means later EnableSounds, SetSoundsVolume and PauseStreams skip this
        // source.
        RemoveStream(stream);
    }

    public static void EnableSounds(bool enable)
    {
        Debug.Log("enable sounds");
        EnableSources(streams, enable);
    }

    public static void EnableMusic(bool enable)
    {
        Debug.Log("enable music");
        EnableSources(musics, enable);
    }

    public static void EnableWords(bool enable)
    {
        Debug.Log("enable words");
        EnableSources(words, enable);
    }

    public static void SetSoundsVolume(float volume)
    {
        SetVolume(streams, volume);
    }

    public static void SetMusicVolume(float volume)
    {
        SetVolume(musics, volume);
    }

    public static void SetWordsVolume(float volume)
    {
        SetVolume(words, volume);
    }

    public static void PauseStreams(bool pause)
    {
        PauseSources(streams, pause, GameSettings.IsSoundsEnabled());
    }

    public static void PauseMusics(bool pause)
    {
        PauseSources(musics, pause, GameSettings.IsMusicEnabled());
    }

    public static void PauseWords(bool pause)
    {
        PauseSources(words, pause, GameSettings.IsWordsEnabled());
    }

    private static void AddMusic(AudioSource music)
    {
        // The Contains check keeps each source once, so repeated plays do not duplicate it.
        if (!ExistsMusic(music))
        {
            musics.Add(music);
        }
    }

    /// <summary>
    /// Returns "+" when the game sounds source is idle or not made yet.
    /// </summary>
    public static String GetPlayingClipName()
    {
        if (GameSoundsSource != null && GameSoundsSource.isPlaying == true)
            return GameSoundsSource.clip.name;
        return "+";
    }

    public static bool isGameSoundsSourcePlaying()
    {
        return GameSoundsSource != null && GameSoundsSource.isPlaying;
    }

    public static bool isGameTaskSoundsPlaying()
    {
        return GameTascksSource != null && GameTascksSource.isPlaying;
    }

    private static void AddStream(AudioSource stream)
    {
        if (!ExistsStream(stream))
        {
            streams.Add(stream);
        }
    }

    private static bool ExistsMusic(AudioSource music)
    {
        return musics.Contains(music);
    }

    private static bool ExistsStream(AudioSource stream)
    {
        return streams.Contains(stream);
    }

    private static void RemoveMusic(AudioSource music)
    {
        if (ExistsMusic(music))
        {
            musics.Remove(music);
        }
    }

    private static void RemoveStream(AudioSource stream)
    {
        if (ExistsStream(stream))
        {
            streams.Remove(stream);
        }
    }

    public static void PlayMusic(AudioSource music, AudioClip clip = null, bool loop = true)
    {
        if (clip != null)
        {
            music.clip = clip;
        }
        music.mute = !GameSettings.IsMusicEnabled();
        music.volume = GameSettings.GetMusicVol();
        // Loops by default, unlike PlayStream and PlayWords.
        music.loop = loop;
        music.Play();
        AddMusic(music);
    }

    /// <summary>
    /// Uses the word settings and is registered in the words list, so EnableWords,
    /// SetWordsVolume and PauseWords act on it later.
    /// </summary>
    public static void PlayWords(AudioSource word_source, AudioClip clip = null, bool loop = false)
    {
        if (clip != null)
        {
            word_source.clip = clip;
        }
        word_source.mute = !GameSettings.IsWordsEnabled();
        word_source.volume = GameSettings.GetWordsVol();
        word_source.loop = loop;
        word_source.Play();
        if (!words.Contains(word_source))
            words.Add(word_source);
    }

    public static void PauseMusic(AudioSource music)
    {
        music.Pause();
    }

    public static void StopMusic(AudioSource music = null)
    {
        if (music == null)
        {
            // With no argument the stored music source is stopped.
            music = MusicSrc;
        }
        music.Stop();
        RemoveMusic(music);
    }

    /// <summary>
    /// PlayClipAtPoint uses a temporary object, so this sound is in no category list and Enable,
    /// Pause and SetVolume never reach it; with sounds disabled nothing plays. The default point is
    /// the origin.
    /// </summary>
    public static void PlaySound(AudioClip clip, Vector3 point = new Vector3())
    {
        if (GameSettings.IsSoundsEnabled())
        {
            AudioSource.PlayClipAtPoint(clip, point, GameSettings.GetSoundsVol());
        }
    }
}
