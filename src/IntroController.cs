/*
 * Runs the intro scene: it picks a threat, plays a voiced message about it, then lets the player
 * pick a hero costume and loads the playground scene for that threat. Start stores the threat in
 * BufferManager and then either calls StartGameMessage at once or leaves it to be called later.
 * StartGameMessage schedules the voice sequence and, after its first part, MessageCompleate, which
 * enables the costume colliders and pulses each costume in step with the voice. A tap reported
 * through CostumeScr.TappedObject, or a 25 second timeout in Update, reaches ItemChosen, which
 * shows the hero and calls LoadNextSceene. Every delayed step is a DOTween call kept in tw, so
 * ReleaseTweens can cancel whichever ones are still pending.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FenveFen;
using UnityEngine;

public class IntroController : MonoBehaviour {
    public GameObject Canva;
    public GameObject Menu_btn;
    public GameObject HippaMenuPersonage;
    public BoxCollider[] Costumes;
    public Transform[] CostumesTr;
    public Animator Background;
    public GD.Hero[] Heroes;

    public GameObject WaterMess;
    public GameObject MeteorMess;
    public GameObject SpiderMess;
    public ParticleSystem Shine;

    private float timer;
    private float timerForChose;
    /// <summary>
    /// StartGameMessage overwrites this with a sum of clip lengths, so 3 s is used as the base only
    /// when the "hp - 1" clip can't be found.
    /// </summary>
    private float message_duration = 3.0f;
    /// <summary>
    /// Seconds the player has, once choosing is enabled, before Update picks a random power.
    /// </summary>
    private float timeForChose = 25.0f;
    private GD.Threat MessageType;
    private bool MessageActive;
    private bool EnableChose;
    /// <summary>
    /// Voice clip names that StartGameMessage plays in order; the timings in MessageCompleate
    /// follow entries 3 to 10 of this order.
    /// </summary>
    private String[] Snds = new String[11];
    private string[] SndsAfter = new String[3];
    

    public delegate void CallBack();
    public static event CallBack StartMessage;
    public static event CallBack EndMessage;
    public static event CallBack EndMessageAll;
    /// <summary>
    /// Pending DOTween calls of this controller; ReleaseTweens kills and clears them.
    /// </summary>
    private List <Tween> tw = new List<Tween>();

    private void Start(){
        AudioController.Release();
        ReleaseTweens();
        MessageType = GD.Instance.GetNewMessage();
        BufferManager.SetVar(BufferManager.Vars.ThreatType, MessageType);
        // The flag is boxed in BufferManager and is null until something sets it, so an unset flag
        // counts as false.
        bool skip_ui = BufferManager.GetVar(BufferManager.Vars.IntroSkipButtons)!= null ? (bool)BufferManager.GetVar(BufferManager.Vars.IntroSkipButtons):false;
        if (skip_ui)
        {
            StartGameMessage();
        }
        else
        {
            tw.Add(DOVirtual.DelayedCall(2.0f, delegate { AudioController.PlayWords("n - 1", false); }));
        }

        AudioController.PlayMusic("Loop 4 song");
        // The flag is cleared right after it is read, so only the load that follows a set flag
        // skips the intro UI.
        BufferManager.SetVar(BufferManager.Vars.IntroSkipButtons,false);
    }

    private void OnDestroy(){
        // Kills the pending delayed calls so none of them runs after this controller's objects are
        // gone.
        ReleaseTweens();
    }

    private void ReleaseTweens(){
        for (int i = 0; i < tw.Count; i++)
        {
            if (tw != null)
            {
                tw[i].Kill();
            }
        }

        tw.Clear();
    }

    public void StartGameMessage(){
        // Releases the words stream started by Start's "n - 1" call and kills any of Start's calls
        // that are still pending, before the message begins.
        AudioController.ReleaseWordsStream();
        ReleaseTweens();
        Canva.SetActive(false);
        Menu_btn.SetActive(true);

        float st_time = 2.0f;
        Snds[0] = "hp - 1";
        switch (MessageType){
            case GD.Threat.fire:
                Snds[1] = "hp - 4";
                break;
            case GD.Threat.water:
                Snds[1] = "hp - 2";
                break;
            case GD.Threat.spider:
                Snds[1] = "hp - 3";
                break;
        }

        Snds[2] = "hp - 7";
        Snds[3] = "hp - 8";
        Snds[4] = "hp - 9";

        Snds[5] = "hp - 11";
        Snds[6] = "hp - 13";

        Snds[7] = "hp - 10";
        Snds[8] = "hp - 14";

        Snds[9] = "hp - 12";
        Snds[10] = "hp - 15";

        // message_duration spans the first three clips, each plus 0.7 s. For example, clips of 2,
        // 3 and 1 s give 2.7 + 3.7 + 1.7 = 8.1 s. A missing clip adds nothing, and a missing first
        // clip leaves the earlier value as the base.
        AudioClip mess_before = LanguageAudio.GetSoundByName(Snds[0]);
        if (mess_before != null){
            message_duration = mess_before.length + 0.7f;
        }

        mess_before = LanguageAudio.GetSoundByName(Snds[1]);
        if (mess_before != null){
            message_duration += mess_before.length + 0.7f;
        }

        mess_before = LanguageAudio.GetSoundByName(Snds[2]);
        if (mess_before != null){
            message_duration += mess_before.length + 0.7f;
        }


        tw.Add(DOVirtual.DelayedCall(1f, delegate {AudioController.PlaySound("message"); }));
        
        // The 0.7f gap passed here matches the 0.7 s added per clip in message_duration and
        // fullTime.
        tw.Add(DOVirtual.DelayedCall(2.8f, delegate { AudioController.PlaySound(Snds, 0.7f);}));

        tw.Add(DOVirtual.DelayedCall(st_time, delegate{
            // An event with no subscribers is null, hence the check before each one is raised.
            if (StartMessage != null) StartMessage();

             switch (MessageType)
             {
                    case GD.Threat.fire:
                    MeteorMess.SetActive(true);
                    break;
                    case GD.Threat.water:
                    WaterMess.SetActive(true);
                    break;
                    case GD.Threat.spider:
                    SpiderMess.SetActive(true);
                    break;
             }
             // This call is added from inside the callback, so it is timed from the 2 s mark and
             // still sits in tw for ReleaseTweens.
             tw.Add(DOVirtual.DelayedCall(message_duration, delegate { MessageCompleate();}));
        }));



 

        
        // fullTime sums every found clip plus a 0.7 s gap, then drops the gap after the last one.
        // Eleven 1 s clips give 11 × 1.7 − 0.7 = 18 s, timed from this call.
        float fullTime = 0;
        for (int i = 0; i < Snds.Length; i++){
            AudioClip clip = LanguageAudio.GetSoundByName(Snds[i]);
            if (clip != null){
                fullTime += clip.length + 0.7f;
            }
        }
        fullTime -= 0.7f;
        tw.Add(DOVirtual.DelayedCall(fullTime, delegate { if (EndMessageAll != null) EndMessageAll(); }));
    }

    private void OnEnable(){
        // The handler is subscribed only while the controller is enabled, so a disabled or
        // destroyed controller receives no taps.
        CostumeScr.TappedObject += ItemChosen;
    }

    private void OnDisable(){
        CostumeScr.TappedObject -= ItemChosen;
    }

    void CollidersOn(bool param){
        foreach (BoxCollider col in Costumes){
            col.enabled = param;
        }
    }


    void MessageCompleate(){
        // waiter is a running offset from this call. It starts at the "hp - 8" length (1 s if that
        // clip is missing) and grows by each later clip plus 0.7 s, in the same order as Snds
        // entries 4 to 10.
        float waiter = 1.0f;
        float add_time = 0.7f;
        
        AudioClip mess_before = LanguageAudio.GetSoundByName("hp - 8");
        if (mess_before != null){
            waiter = mess_before.length;
        }
        Background.enabled = true;
        // Choosing opens, and the timeout in Update starts counting, only after the "hp - 8"
        // clip's length has passed.
        tw.Add(DOVirtual.DelayedCall(waiter, delegate { EnableChose = true; CollidersOn(true); }));
        if (EndMessage != null) EndMessage();
        
        mess_before = LanguageAudio.GetSoundByName("hp - 9");
        if (mess_before != null){
            waiter += mess_before.length + add_time;
        }


        
        
        mess_before = LanguageAudio.GetSoundByName("hp - 11");
        if (mess_before != null){
            waiter += mess_before.length + add_time;
        }

        // Each costume pulses once the clips before its point in the order are over. With every
        // clip at 2 s, CostumesTr[0] pulses at 2 + 2.7 + 2.7 = 7.4 s and CostumesTr[1] at 10.1 s.
        tw.Add(DOVirtual.DelayedCall(waiter, delegate { CostumesTr[0].DOPunchScale(Vector3.one*0.1f,2f,1,1.0f);}));

        mess_before = LanguageAudio.GetSoundByName("hp - 13");
        if (mess_before != null){
            waiter += mess_before.length + add_time;
        }
        tw.Add(DOVirtual.DelayedCall(waiter, delegate { CostumesTr[1].DOPunchScale(Vector3.one*0.1f,2f,1,1.0f);}));

        mess_before = LanguageAudio.GetSoundByName("hp - 10");
        if (mess_before != null){
            waiter += mess_before.length + add_time;
        }

        tw.Add(DOVirtual.DelayedCall(waiter, delegate { CostumesTr[2].DOPunchScale(Vector3.one*0.1f,2f,1,1.0f);}));

        mess_before = LanguageAudio.GetSoundByName("hp - 14");
        if (mess_before != null){
            waiter += mess_before.length + add_time;
        }

        tw.Add(DOVirtual.DelayedCall(waiter, delegate { CostumesTr[3].DOPunchScale(Vector3.one*0.1f,2f,1,1.0f);}));




        // "hp - 12" has no pulse of its own; its time is added before the pulse of CostumesTr[4].
        mess_before = LanguageAudio.GetSoundByName("hp - 12");
        if (mess_before != null){
            waiter += mess_before.length + add_time;
        }


        

        mess_before = LanguageAudio.GetSoundByName("hp - 15");
        if (mess_before != null){
            waiter += mess_before.length + add_time;
        }

        tw.Add(DOVirtual.DelayedCall(waiter, delegate { CostumesTr[4].DOPunchScale(Vector3.one*0.1f,2f,1,1.0f);}));

        MeteorMess.SetActive(false);
        WaterMess.SetActive(false);
        SpiderMess.SetActive(false);
    }

    void LoadNextSceene(float delay = 2f){
     
        // The delayed switch is kept in tw, so destroying the controller before it fires cancels
        // the scene change.
        tw.Add(DOVirtual.DelayedCall(delay, delegate {
            AudioController.ReleaseStreams();
            AudioController.StopMusic();
            // The destination depends only on the threat picked in Start, not on the chosen hero.
            switch (MessageType)
            {
                case GD.Threat.fire:
                    SceneLoader.Instance.SwitchToScene(Scenes.PlayGround_Meteor);
                    break;
                case GD.Threat.water:
                    SceneLoader.Instance.SwitchToScene(Scenes.PlayGround_Water);
                    break;
                case GD.Threat.spider:
                    SceneLoader.Instance.SwitchToScene(Scenes.PlayGround_Spiders);
                    break;
            }
        }));
    }

    private void ItemChosen(GD.Powers type){
        // EnableChose is cleared first so Update stops its timeout. If no hero matches, nothing
        // after the stream release happens and choosing stays closed.
        EnableChose = false;
        AudioController.ReleaseStreams();
        string sound = string.Empty;
        // Scene change delay: 5 s when the voice clip is missing, otherwise the clip's length plus
        // 0.5 s.
        float delay = 5;
        GameObject obj = null;
        // The first hero whose type matches is the one used.
        for (int i = 0; i < Heroes.Length; i++){
            if (Heroes[i].type == type){
                obj = Heroes[i].Object;
                break;
            }
        }


        if (obj != null){
            switch (type){
                case GD.Powers.super:
                    sound = "hp - 16";
                    break;
                case GD.Powers.spider:
                    sound = "hp - 17";
                    break;
                case GD.Powers.bat:
                    sound = "hp - 18";
                    break;
                case GD.Powers.hulk:
                    sound = "hp - 20";
                    break;
                case GD.Powers.iron:
                    sound = "hp - 19";
                    break;
            }

            AudioController.PlaySound("show_hero");
            AudioClip dur = LanguageAudio.GetSoundByName(sound);
            if (dur != null){
                delay = dur.length + 0.5f;
                
            }
            HippaMenuPersonage.SetActive(false);
            CollidersOn(false);
            BufferManager.SetVar(BufferManager.Vars.PersonageType, type);
            // The hero starts at zero scale so that DOScale grows it into view over 1 s.
            obj.transform.localScale = Vector3.zero;
            obj.SetActive(true);
            obj.transform.DOScale(Vector3.one, 1.0f);
            obj.GetComponent<Animator>().SetBool("isStanding", true);
            
            // The sorting order is raised to 150 before the effect is shown.
            Shine.GetComponent<Renderer>().sortingOrder = 150;
            Shine.gameObject.SetActive(true);
            AudioController.PlaySound(sound);

            LoadNextSceene(delay);
        }
    }

    private void Update(){
        if (EnableChose){
            timerForChose += Time.deltaTime;
            // Once timerForChose passes 25 s, a random power is chosen as if it had been tapped.
            // ItemChosen clears EnableChose, which stops further counting.
            if (timerForChose > timeForChose){
                ItemChosen(Utils.GetRandomEnum<GD.Powers>());
            }
        }
    }
}
