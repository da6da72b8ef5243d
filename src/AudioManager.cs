/*
 * Sequences the spoken prompts: the task name, the target name, praise words and a try-again
 * phrase. timer2endOfSong estimates how much voice audio is still queued, and grows by each clip's
 * length as looked up through LanguageAudio. A request made while that estimate is positive is
 * either played at once, when it can cut off the try-again phrase, or remembered in a NeedToPlay
 * flag. Update counts the estimate down and replays a deferred request once it goes negative, so
 * prompts do not overlap.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

    #region Audio Clips
    public AudioClip Winsound;
    public AudioClip WinAploude;

    public AudioClip PopavSnd;
    public AudioClip PromazavSnd;


    public string[] Phrases;
    public string[] Tascks;
    /// <summary>
    /// Praise is picked at random from these names, which are also looked up as clip names.
    /// </summary>
    public string[] GoodWords = new string[] { "Wonderfull", "GreatJob","Awesome" };
    #endregion
    #region hide Variables
    public string TargetName;

    public string TaskName = "FindItem";

    string Smart = "YoureVerySmart";

    int counter;

    /// <summary>
    /// Seconds of voice audio still expected to play; at or below zero the words channel counts as
    /// free for a new prompt.
    /// </summary>
    float timer2endOfSong;

    /// <summary>
    /// Deferred requests for the target name, the task and praise, served by Update in the order
    /// task, name, praise.
    /// </summary>
    bool NeedToPlay;
    bool NeedToPlayTask;
    bool NeedToPlayGood;

    #endregion
    void OnEnable()
    {
    }
    void OnDisable()
    {
    }

    void CahngeTarget(string target,string task)
    {
        TargetName = target;
        TaskName = task;
        PlayTaskSound();
    }

    public void PlayRightName()
    {
        // If LanguageAudio finds no clip for the name, nothing plays and the timer is left
        // unchanged.
        if (timer2endOfSong <= 0)
        {
            AudioClip clip = LanguageAudio.GetSoundByName(TargetName);
            if (clip != null)
            {
                timer2endOfSong += clip.length;
                AudioController.PlayWords(TargetName);
            }
        }
        else
        {
            // While another clip plays, the name is queued unless that name is the clip already
            // playing.
            if(!AudioController.GetPlayingClipName().Equals(TargetName))
                NeedToPlay = true;
            // The try-again phrase is cut off so the name is heard at once, and not again later.
            if(AudioController.GetPlayingClipName().Equals("IncorectTryAgain"))
            {
                print("Interupt Incorect");
                NeedToPlay = false;
                AudioController.PlayWords(TargetName, true);
            }
        }
        
       
    }
    public void PlayTaskSound()
    {
        if (timer2endOfSong <= 0)
        {
            AudioClip clip = LanguageAudio.GetSoundByName(TaskName);
            if (clip != null)
            {
                timer2endOfSong += clip.length;
                AudioController.PlayWords(TaskName);
            }
        }
        else if(AudioController.GetPlayingClipName().Equals("IncorectTryAgain"))
        {
            print("Interupt Incorect");
            AudioController.PlayWords(TaskName, true);
        }
         else
        {
          NeedToPlayTask = true;
        }
        
    }

    public void PlayGoodSound()
    {
        if (timer2endOfSong <= 0)
        {
            // Unlike the name and task, praise is started before its clip is looked up, so it
            // plays even when no length can be added to the timer.
            string sound = GoodWords[Random.Range(0, GoodWords.Length)];
            AudioController.PlayWords(sound, true);
            
            AudioClip clip = LanguageAudio.GetSoundByName(sound);
            if (clip != null)
            {
                timer2endOfSong += clip.length;
            }
        }
        else if (AudioController.GetPlayingClipName().Equals(TaskName))
        {
            print("Interupt Incorect");
            NeedToPlayGood = false;
        }
        else
        {
            NeedToPlayGood = true;
        }


    }
    public void PLayWinAudio()
    {
        print("PlayWinSound");
        PlayGoodSound();
        AudioController.PlayMusic("WINNingSound");
        AudioController.PlayStream("trueCell_2");
    }
    /// <summary>
    /// Проигрывание звука
    /// </summary>
    void PlayTargetSound(string  name,ItemScr Scr=null) {
        PlayRightName();
        // counter counts the calls: praise comes with the first name and every third one after it.
        if (counter++ % 3 == 0) {
            PlayGoodSound();
        }
    } 

    void PlaySmart()
    {
        print("Play Smart");
        AudioController.PlayStream(Smart);
    }

    void Popav()
    {
        AudioController.PlaySound(PopavSnd);
    }
    void Promazav()
    {
        string misclick = "IncorectTryAgain";
        AudioController.PlaySound("misclick");

        
        // The try-again phrase only starts when the words source is idle; if the source is busy,
        // the call ends here whichever clip is playing.
        if (AudioController.isGameSoundsSourcePlaying())
        {
            if (AudioController.GetPlayingClipName().Equals(misclick)
                || AudioController.GetPlayingClipName().Equals(TargetName)
                || AudioController.GetPlayingClipName().Equals(TaskName))
                return;
        }
        else
        {
            AudioController.PlayWords(misclick,true);
            AudioClip clip = LanguageAudio.GetSoundByName(misclick);
            if (clip != null)
            {
                timer2endOfSong += clip.length;
            }
        }
    }


    void ReleaseSources()
    {
        // Clearing the timer and every flag discards queued prompts, so nothing deferred plays
        // after the words stream is released.
        timer2endOfSong = 0; 
        NeedToPlay = NeedToPlayGood = NeedToPlayTask = false;
        AudioController.ReleaseWordsStream();
    }

    void Update()
    {
        if (timer2endOfSong >= 0)
            timer2endOfSong -= Time.deltaTime;

        // Order matters: once a deferred prompt starts, its clip length pushes the timer positive
        // again, so the later checks wait. Example: task and name both queued, the timer reaches
        // -0.01, the task clip lasts 2 seconds, and the name waits about two more seconds.
        if (timer2endOfSong < 0 && NeedToPlayTask)
        {
            PlayTaskSound();
            NeedToPlayTask = false;

        }
        if (timer2endOfSong < 0 && NeedToPlay)
        {
            PlayRightName();
            NeedToPlay = false;

        }
        if (timer2endOfSong < 0 && NeedToPlayGood)
        {
            PlayGoodSound();
            NeedToPlayGood = false;
        }
    }
}
